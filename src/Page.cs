/// <summary>
/// Screens; AllowInput toggles the Game page during play.
/// </summary>
public enum Page {
    Title,
    Game,
    Select,
    Gacha,
}
