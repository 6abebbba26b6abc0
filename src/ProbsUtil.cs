/*
 * Picks a weighted random item. GetTotalProbs sums each item's GetProb weight. PlayGacha draws
 * below that sum and subtracts weights in order until the draw goes below zero, so the total
 * should come from the same items.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 確率でガチャを引く
/// </summary>
public class ProbsUtil
{
    /// <summary>
    /// 重み付けの最大値を取得する
    /// </summary>
    public static int GetTotalProbs<T>(List<T>list) where T : IProbItem
    {
        int probsTotal = 0;

        foreach (IProbItem probItem in list)
        {
            probsTotal += probItem.GetProb();
        }

        return probsTotal;
    }

    public static int GetTotalProbs<T>(T[] array) where T : IProbItem
    {
        int probsTotal = 0;
        foreach (IProbItem probItem in array)
        {
            probsTotal += probItem.GetProb();
        }

        return probsTotal;
    }

    /// <summary>
    /// 確率でオブジェクトを取得する
    /// </summary>
    public static T PlayGacha<T>(int probsTotal, List<T> list) where T : IProbItem
    {
        // The int overload of Range excludes its maximum. With weights 3 and 1, the total is 4, a
        // draw of 0 to 2 returns the first item and a draw of 3 returns the second.
        int probsValue = UnityEngine.Random.Range(0, probsTotal);

        foreach (T probItem in list)
        {
            probsValue -= probItem.GetProb();
            if (probsValue < 0)
            {
                return probItem;
            }
        }

		// Reached when probsTotal is larger than the sum of the weights or the list is empty.
		return default(T);
    }

	public static T PlayGacha<T>(int probsTotal, T[] array) where T : IProbItem
	{
		int probsValue = UnityEngine.Random.Range (0, probsTotal);

		foreach (T probItem in array) {
			probsValue -= probItem.GetProb ();
			if (probsValue < 0) {
				return probItem;
			}
		}

		return default(T);
	}
}
