/// <summary>
/// Rank values; NullRank comes first, before Rank01 through Rank09.
/// </summary>
public enum Rank {
    NullRank,
    Rank01,
    Rank02,
    Rank03,
    Rank04,
    Rank05,
    Rank06,
    Rank07,
    Rank08,
    Rank09,
}
