/// <summary>
/// Popups; Result at game end, Review on the title screen.
/// </summary>
public enum Popup{
    Result,
    GachaResult,
    ModeSelect,
    Review,
}
