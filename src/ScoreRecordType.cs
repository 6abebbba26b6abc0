/// <summary>
/// Record categories for score, combo, shots, evades, and misses.
/// </summary>
public enum ScoreRecordType {
    ScoreRecord,
    ComboRecord,
    ShotRecord,
    EvadeRecord,
    MissShotRecord,
    MissEvadeRecord,
    MissRecord,
}
