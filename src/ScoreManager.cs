/*
 * Holds the live score counters and keeps derived counters consistent whenever one changes. Score
 * is always the sum of MaxCombo and Shot, and Miss the sum of MissEvade and MissShot. Combo raises
 * MaxCombo when it exceeds it. Gameplay counters also push their value into ScoreRecordManager as
 * best-so-far records for the current mode.
 */
using System;

[Serializable]
public class ScoreValue
{
    public ScoreType type;
    public float value;
}

public class ScoreManager : BaseDynamicValueManager<ScoreManager, ScoreType>
{
    protected override void OnUpdate(ValuePair pair, bool changeValue)
    {
        // Derived values are updated before the base notifies listeners of this change.
        CheckScore(pair.type);

        base.OnUpdate(pair, changeValue);
    }

    protected void CheckScore(ScoreType type)
    {
        // For example, with MaxCombo 5 and Shot 12, a Shot update sets Score to 17, which in turn
        // updates the Score record.
        var q = getPair(type);

        switch (type)
        {
            case ScoreType.Combo:
                if (q.value < 0)
                {
                    // A negative combo is clamped to zero by writing the pair directly, so no
                    // extra update round is started for it.
                    q.value = 0;
                }
                else
                {
                    UpdateRecord(q, ScoreType.MaxCombo);
                }
                break;
            case ScoreType.MaxCombo:
                // A change here cascades: the UpdateValue call re-enters CheckScore for Score,
                // which then updates the score record.
                UpdateValue(ScoreType.Score, q.value + Value( ScoreType.Shot) );
                ScoreRecordManager.Instance.UpdateRecord(q.value, ScoreRecordType.ComboRecord);
                break;
            case ScoreType.Shot:
                UpdateValue(ScoreType.Score, q.value + Value(ScoreType.MaxCombo));
                ScoreRecordManager.Instance.UpdateRecord(q.value, ScoreRecordType.ShotRecord);
                break;
            case ScoreType.Score:
                ScoreRecordManager.Instance.UpdateRecord(q.value, ScoreRecordType.ScoreRecord);
                break;
            case ScoreType.MissEvade:
                UpdateValue(ScoreType.Miss, q.value + Value(ScoreType.MissShot));
                ScoreRecordManager.Instance.UpdateRecord(q.value, ScoreRecordType.MissEvadeRecord);
                break;
            case ScoreType.MissShot:
                UpdateValue(ScoreType.Miss, q.value + Value(ScoreType.MissEvade));
                ScoreRecordManager.Instance.UpdateRecord(q.value, ScoreRecordType.MissShotRecord);
                break;
            case ScoreType.Miss:
                ScoreRecordManager.Instance.UpdateRecord(q.value, ScoreRecordType.MissRecord);
                break;
            case ScoreType.Evade:
                ScoreRecordManager.Instance.UpdateRecord(q.value, ScoreRecordType.EvadeRecord);
                break;
            case ScoreType.Coin:
                break;
            case ScoreType.Time:
                break;
            // Record types, Coin and Time need no derived work and pass straight through.
            case ScoreType.ComboRecord:
                break;
            case ScoreType.ScoreRecord:
                break;
            case ScoreType.ShotRecord:
                break;
            case ScoreType.EvadeRecord:
                break;
            case ScoreType.MissEvadeRecord:
                break;
            case ScoreType.MissShotRecord:
                break;
            case ScoreType.MissRecord:
                break;
            default:
                // Any ScoreType added later without a case here throws on its first update.
                throw new NotImplementedException(type.ToString());
        }
    }

    /// <summary>
    /// Raises the target only when the new value is larger, so a best value is never lowered by
    /// this path.
    /// </summary>
    void UpdateRecord(ValuePair pair, ScoreType type)
    {
        if (Value(type) < pair.value)
        {
            UpdateValue(type, pair.value);
        }
    }
}
