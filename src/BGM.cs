/// <summary>
/// Background music tracks; a stage start plays BGM1.
/// </summary>
public enum BGM {
    BGM1,
}
