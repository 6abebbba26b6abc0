/*
 * Runs an action after a delay, using a Timeout component kept on the target GameObject.
 * SetTimeout adds the component if needed, stops any pending timer on it, stores the duration and
 * action, and starts StartTimer. StartTimer adds Time.deltaTime each frame until the duration is
 * reached. Because one component holds one timer, a new SetTimeout on the same object replaces the
 * earlier timer. Skip sets the elapsed time to the duration, so the action runs at the next loop
 * check; Cancel stops the coroutine, so the action never runs.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 一定時間後に実行する
/// 待ち時間をスキップして実行することも可能
/// </summary>
public class Timeout : MonoBehaviour {

	private float currentTime = 0;
	private float duration = 0;
	private Action onTimeout;
	private Coroutine coroutineInstance;


	/// <summary>
	/// タイムアウトしたら処理するactionを実行する
	/// </summary>
	/// <param name="gameObject"></param>
	/// <param name="duration"></param>
	/// <param name="onTimeout"></param>
	/// <returns></returns>
	public static Coroutine SetTimeout(GameObject gameObject, float duration, Action onTimeout)
	{
		var timeout = gameObject.GetComponent<Timeout>();
		if(timeout == null)
		{
			timeout = gameObject.AddComponent<Timeout>();
		}
		if(timeout.coroutineInstance != null)
		{
			//現在実行中のコルーチンがある場合は、実行中のコルーチンをキャンセルする
			timeout.StopCoroutine(timeout.coroutineInstance);
		}
		timeout.duration = duration;
		timeout.onTimeout = onTimeout;
		timeout.coroutineInstance = timeout.StartCoroutine(timeout.StartTimer());

        return timeout.coroutineInstance;
	}

	/// <summary>
	///　タイマー処理
	///　毎フレームの時間を足して一定時間後に、決められた処理を実行する。
	/// </summary>
	/// <returns></returns>
	private IEnumerator StartTimer()
	{
		currentTime = 0;
		// With a duration of 0, the loop is skipped and the action runs at once inside
		// StartCoroutine; with 0.5 at 60 fps, it runs after about 30 frames.
		while(currentTime < duration)
		{
			currentTime += Time.deltaTime;
			yield return null;
		}
		// Cleared before the callback, so a SetTimeout called from inside the action does not stop
		// the coroutine that is finishing.
		coroutineInstance = null;
		if (onTimeout != null)
        {
			onTimeout();
		}
	}

	public static void Cancel(GameObject gameObject)
	{
		var timeout = gameObject.GetComponent<Timeout>();
		if(timeout != null)
		{
            if (timeout.coroutineInstance != null)
            {
                timeout.StopCoroutine(timeout.coroutineInstance);
            }
            timeout.coroutineInstance = null;
		}
    }

	/// <summary>
	/// スキップ処理
	/// </summary>
	/// <param name="gameObject"></param>
	public static void Skip(GameObject gameObject)
	{
		var timeout = gameObject.GetComponent<Timeout>();
		if (timeout != null)
		{
            timeout.currentTime = timeout.duration;
		}
	}

}
