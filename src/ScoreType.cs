/// <summary>
/// ScoreManager keys; Time rewards go to GameTimer instead of the score.
/// </summary>
public enum ScoreType {
    Time,
    Coin,
    ScoreRecord,
    ComboRecord,
    ShotRecord,

    Score,
	Shot,
	MaxCombo,
	Combo,
	Evade,
    EvadeRecord,
	MissShot,
	MissShotRecord,
	MissEvade,
	MissEvadeRecord,
    Miss,
    MissRecord,
}
