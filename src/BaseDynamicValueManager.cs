/*
 * Keeps one float for each value of the enum U and tells listeners when one changes. Awake builds
 * the table, so no other member may be used before it has run. A change reaches the entry's own
 * update delegate first, then updateAny with the type. UpdateValue(type, value) notifies only when
 * the value differs, AddValue only for a nonzero amount, and UpdateValue(type) notifies with
 * valueChange false without touching the value.
 */
using UnityEngine;
using System;

/// <summary>
/// Value(float)の動的な管理マネージャークラス
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class BaseDynamicValueManager<T,U>
    : BaseManager<T> where T : BaseManager<T>
{
    protected class ValuePair
    {
        public U type;
        public float value;
        public Action<float, bool> update;
    }

    protected ValuePair[] pairs;

    public Action<U,float,bool> updateAny;

    protected virtual void Awake()
    {
        // getPair indexes by the enum's integer value, so U's values must run 0, 1, 2 and so on.
        // With values 0, 1 and 5, index 5 would fall outside the three entries.
        int n = Enum.GetNames(typeof(U)).Length;
        pairs = new ValuePair[n];
        var array = Enum.GetValues(typeof(U));
        for (int i = 0; i < array.Length; i++)
        {
            pairs[i] = new ValuePair();
            pairs[i].type = (U)array.GetValue(i);
        }
    }

    protected virtual void OnUpdate(ValuePair pair, bool valueChange)
    {
        if (pair.update != null)
        {
            pair.update(pair.value, valueChange);
        }
        if(updateAny != null)
        {
            updateAny(pair.type, pair.value, valueChange);
        }
    }

    /// <summary>
    /// 値が変わったように扱う
    /// </summary>
    /// <param name="type"></param>
    public void UpdateValue(U type)
    {
        var pair= getPair(type);
        OnUpdate(pair, false);

    }


    protected virtual ValuePair getPair(U type)
    {
        int index = Convert.ToInt32(type);
        return pairs[index];
    }
    /// <summary>
    /// 値が更新された処理
    /// </summary>
    /// <param name="type"></param>
    /// <param name="action"></param>
    public void SetUpdateListener(U type, Action<float, bool> action)
    {
        var pair = getPair(type);
        // Listeners accumulate with +=, here and in the updateAny overload; nothing here removes
        // one.
        pair.update += action;
    }

    public void SetUpdateListener(Action<U,float, bool> action)
    {
        updateAny += action;
    }


    /// <summary>
    /// 値を更新
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    public void UpdateValue(U type, float value)
    {
        var pair = getPair(type);
        if (pair.value != value)
        {
            pair.value = value;
            OnUpdate(pair, true);
        }
    }

    /// <summary>
    /// 値を足す
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    public void AddValue(U type, float value)
    {
        if (value != 0)
        {
            var pair = getPair(type);
            pair.value += value;
            OnUpdate(pair, true);
        }
    }

    public float Value(U type)
    {
        var pair = getPair(type);
        return pair.value;
    }
}
