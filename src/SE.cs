/// <summary>
/// Sound effects for clicks, actions, gacha steps, game over, and results.
/// </summary>
public enum SE {
    Click,
    Shot,
    Evade,
    StartGacha,
    DuringGacha,
    FinishGacha,
    Gameover,
    ShowResult,
}
