/*
 * Fades a GameObject's alpha frame by frame through a fade component that is added on demand, and
 * subclasses apply each value through SetAlpha. StartFade finds or adds component T, stores
 * Duration and OnComplete on it, and runs Fade on that component. Cancel moves the shared alpha
 * and time to their end values so the running loop exits.
 */
using UnityEngine;
using System.Collections;

public abstract class BaseFade : MonoBehaviour
{
	static protected float DefaultDuration = 0.3f;

	public float Duration{ private set; get; }
	public Callback OnComplete{ private set; get; }

	public delegate void Callback();

	protected interface IAlpha
	{
		void SetAlpha( float alpha );
	}

	protected static Coroutine StartFade<T>( GameObject gameObject, bool fadeIn, float duration, Callback onComplete ) where T : BaseFade
	{
		var fade = gameObject.GetComponent<T>();
		if( fade == null )
		{
			fade = gameObject.AddComponent<T>();
		}
		
		fade.Duration = duration;
		fade.OnComplete = onComplete;

		if( fadeIn )
		{
			return fade.StartCoroutine( fade.Fade( 0.0f, 1.0f ) );
		}
		else
		{
			return fade.StartCoroutine( fade.Fade( 1.0f, 0.0f ) );
		}
	}

	protected static void Cancel<T>( GameObject gameObject ) where T : BaseFade
	{
		var fade = gameObject.GetComponent<T>();
		if( fade != null )
		{
			fade.Cancel();
		}
	}

	private float from;
	private float to;
	private bool fadeIn;
	private float alpha;
	private float currentTime;

	private IEnumerator Fade( float from, float to )
	{
		this.from = from;
		this.to = to;
		currentTime = 0.0f;

		fadeIn = true;
		if( this.from > this.to )
		{
			fadeIn = false;
		}
		fadeIn = true;	//元のままだとフェードアウト時に表示がSetAlpha(0)のまま残ることがあったので固定

		// The object is activated before the first alpha is set, so a fade can start on a hidden
		// object.
		gameObject.SetActive( true );
		SetAlpha( this.from );
		alpha = this.from;

		// Because fadeIn is true at this point, the loop runs only while alpha < to, so a fade
		// from 1 to 0 skips the loop and goes straight to SetAlpha(0) and OnComplete.
		while( ( fadeIn && alpha < this.to ) || ( !fadeIn && alpha > this.to ) )
		{
			SetAlpha( alpha );
			yield return null;

			currentTime += Time.deltaTime;
			// This is linear interpolation: with from 0, to 1 and Duration 0.3, alpha is 0.5 after
			// 0.15s. A Duration of 0 makes the ratio infinite, which ends the loop after one
			// frame.
			alpha = this.from + ( this.to - this.from ) * ( currentTime / Duration );
		}

		SetAlpha( this.to );

		if( OnComplete != null )
		{
			OnComplete();
		}
	}

	public void Cancel()
	{
		// The loop still runs one more step: currentTime passes Duration, the ratio exceeds 1 and
		// alpha ends up past to, so SetAlpha(to) and OnComplete still run.
		alpha = to;
		currentTime = Duration;
	}

	protected abstract void SetAlpha( float alpha );
}
