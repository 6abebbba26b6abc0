/*
 * Keeps a best-value table for every pair of game mode and record type. The single-type lookups
 * inherited from the base resolve to the current game mode, and the overloads that take a mode
 * address other modes for saving and loading.
 */
using System;
using UnityEngine;

public class ScoreRecordManager : BaseDynamicValueManager<ScoreRecordManager, ScoreRecordType>
{
    protected ValuePair[,] values;

    protected override void Awake()
    {
        // Allocates one row per game mode and one column per record type, with every cell holding
        // a pair tagged with its type.
        int m = Enum.GetNames(typeof(GameModeManager.GameMode)).Length;
        int t = Enum.GetNames(typeof(ScoreRecordType)).Length;
        values = new ValuePair[m, t];
        
        Array enumArray = Enum.GetValues(typeof(ScoreRecordType));
        for (int j = 0; j < m; j++)
        {
            for (int i = 0; i < enumArray.Length; i++)
            {
                values[j, i] = new ValuePair();
                values[j, i].type = (ScoreRecordType)enumArray.GetValue(i);
            }
        }
    }

    protected override ValuePair getPair(ScoreRecordType type)
    {
        return getPair(GameModeManager.Instance.mode, type);
    }
    protected ValuePair getPair(GameModeManager.GameMode mode, ScoreRecordType type)
    {
        // Indexes with the enums' numeric values, which match the positions filled in Awake only
        // while both enums run from zero without gaps.
        return values[Convert.ToInt32(mode), Convert.ToInt32(type)];
    }

    public void UpdateRecord(float value, ScoreRecordType type)
    {
        // Stores only an improvement on the current mode's value.
        if (Value(type) < value)
        {
            UpdateValue(type, value);
        }
    }

    public void UpdateValue(GameModeManager.GameMode mode, ScoreRecordType type, float value)
    {
        var pair = getPair(mode, type);
        // Listeners are notified only when the stored value actually differs.
        if (pair.value != value)
        {
            pair.value = value;
            OnUpdate(pair, true);
        }
    }

    public float Value(GameModeManager.GameMode mode, ScoreRecordType type)
    {
        var pair = getPair(mode, type);
        return pair.value;
    }
    
}
