/*
 * Maps a score to a rank through score ranges set per game mode, and keeps the current rank's
 * display info up to date. The current game mode picks a condition array, the first range
 * containing the score gives a Rank, and rankInfos turns that Rank into a name and message.
 * RankManager follows score changes and passes the new RankInfo to its own listeners only when the
 * score leaves the current rank's range.
 */
using System;
using UnityEngine;

[Serializable]
public class RankCondition
{
    public Rank rank;
    [SerializeField]
    public float fromScore;
    [SerializeField]
    public float toScore;

    /// <summary>
    /// The lower bound is exclusive and the upper bound inclusive, and a negative toScore means no
    /// upper limit. With from 100 and to 200: 100 misses, 150 and 200 hit. With to -1, anything
    /// above 100 hits.
    /// </summary>
    public bool IsHit(float score)
    {
        if (fromScore < score)
        {
            if (score <= toScore || toScore < 0)
            {
                return true;
            }
        }
        return false;
    }
}

[Serializable]
public class RankByMode
{
    public GameModeManager.GameMode mode;
    public RankCondition[] conditions;
}

[Serializable]
public class RankInfo
{
    [SerializeField]
    public string name;
    [SerializeField]
    public Rank rank;
    [SerializeField]
    public string message;

    /// <summary>
    /// Returns the condition array of the first entry whose mode equals the current game mode, or
    /// null when no entry matches.
    /// </summary>
    public RankCondition[] getConditions(RankByMode[] rankByModes)
    {
        foreach (var r in rankByModes)
        {
            if (r.mode == GameModeManager.Instance.mode)
            {
                return r.conditions;
            }
        }
        return null;
    }
}

public class RankManager : BaseManager<RankManager> {
    [SerializeField]
    RankInfo[] rankInfos;
    [SerializeField]
    RankByMode[] rankByModes;

    public RankInfo currentInfo;

    Action<RankInfo> OnUpdate;

    void Start()
    {
        // Subscribes first and then evaluates the current score once, so a rank exists before any
        // score change arrives.
        ScoreManager.Instance.SetUpdateListener(ScoreType.Score, (float value, bool changeValue) => UpdateScore(value) );

         UpdateScore(ScoreManager.Instance.Value(ScoreType.Score));
    }

    public void SetUpdateListener(System.Action<RankInfo> action)
    {
        OnUpdate += action;
    }

    public Rank GetRank(float score)
    {
        var condition = getCondition(score);
        if (condition != null)
        {
            return condition.rank;
        }
        return Rank.NullRank;
    }

    RankCondition getCondition(float score)
    {
        var conditions = getConditions();
        // The first hit in array order wins, so when ranges overlap their order in the inspector
        // decides the rank.
        foreach (var c in conditions)
        {
            if (c.IsHit(score))
            {
                return c;
            }
        }
        return null;
    }

    RankCondition getCondition(Rank rank)
    {
        var conditions = getConditions();
        foreach (var c in conditions)
        {
            if (c.rank == rank)
            {
                return c;
            }
        }
        return null;
    }

    RankInfo getRankInfo(Rank rank)
    {
        foreach (var r in rankInfos)
        {
            if (r.rank == rank)
            {
                return r;
            }
        }
        return null;
    }

    RankCondition[] getConditions()
    {
        foreach (var r in rankByModes)
        {
            if (r.mode == GameModeManager.Instance.mode)
            {
                return r.conditions;
            }
        }
        return null;
    }

    public void UpdateScore(float score)
    {
        // With no rank yet, the rank is resolved and listeners are notified every time, even if
        // the lookup gives null.
        if (currentInfo == null || currentInfo.rank == Rank.NullRank)
        {
            var rank = GetRank(score);
            currentInfo = getRankInfo(rank);

            if (OnUpdate != null)
            {
                OnUpdate(currentInfo);
            }
            return;
        }

        // Afterwards the rank is recomputed only when the score falls outside the current rank's
        // range. If the current rank has no condition in this mode, nothing changes.
        var condition = getCondition(currentInfo.rank);
        if (condition != null)
        {
            if (!condition.IsHit(score))
            {
                var rank = GetRank(score);
                currentInfo = getRankInfo(rank);

                if (OnUpdate != null)
                {
                    OnUpdate(currentInfo);
                }
            }
        }
    }

    /// <summary>
    /// Re-sends the current rank without recalculating it, so a listener that registers late still
    /// receives the present value.
    /// </summary>
    public void UpdateScore()
    {
        if (currentInfo != null)
        {
            if (OnUpdate != null)
            {
                OnUpdate(currentInfo);
            }
        }
    }
}
