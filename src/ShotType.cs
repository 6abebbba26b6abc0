/// <summary>
/// Shot variants; StagePhase picks reactions matching the character's variant.
/// </summary>
[System.Serializable]
public enum ShotType {
    Type1,
    Type2,
    Type3,
    Type4,
}
