/*
 * Plays an AnimationClip through an AnimationClipPlayable on the object's Animator inside a
 * coroutine. Once the playable's time reaches its duration, it stops the Animator, calls
 * OnComplete and destroys the playable. Create returns an instance whose speed can be changed,
 * that can be skipped to the end, and that reports progress each frame. The static helpers play a
 * clip once, loop it with the legacy Animation component, or hold it for two frames at its first
 * or last frame. getAnimator and getAnimation add the component when it is missing and re-enable
 * it when it is disabled.
 */
using UnityEngine;
using UnityEngine.Experimental.Director;
using System.Collections;
using System.Collections.Generic;

//再生状態を抽象化
//・速度を変えたい
//・道中でパラメータを得たい
//・スキップしたい
public class SimpleAnimetion {

	MonoBehaviour behaviour;

	AnimationClipPlayable anim;
	Animator animator;

	System.Action OnComplete;
	System.Action<float> OnUpdate;

	/// <summary>
	/// Private, so instances come only from Create or the static StartAnime.
	/// </summary>
	SimpleAnimetion(){}

	protected static Animator getAnimator( GameObject obj ){
		Animator animator = obj.GetComponent<Animator>();
		if( animator == null ){
			animator = obj.AddComponent<Animator>();
		}else if( !animator.enabled ){
			animator.enabled = true;
		}

		return animator;
	}

	protected static Animation getAnimation( GameObject obj ){
		Animation animation = obj.GetComponent<Animation>();
		if( animation == null ){
			animation = obj.AddComponent<Animation>();
		}else if( !animation.enabled ){
			animation.enabled = true;
		}

		return animation;
	}

	public static Coroutine StartAnime( MonoBehaviour behaviour, AnimationClip clip, float speed, System.Action OnComplete ){
		return behaviour.StartCoroutine( StartAnime( behaviour.gameObject, clip, speed, OnComplete ) );
	}

	public static SimpleAnimetion Create( MonoBehaviour behaviour, AnimationClip clip, float speed, System.Action OnComplete ){
		SimpleAnimetion sanime = new SimpleAnimetion();

		sanime.behaviour = behaviour;

		sanime.anim = AnimationClipPlayable.Create( clip );
		sanime.animator = getAnimator( behaviour.gameObject );
		sanime.OnComplete = OnComplete;
		// Speed scales how fast the playable's time advances; at 0 the completion loop ends only
		// after Skip.
		sanime.anim.speed = speed;

		return sanime;
	}

	public Coroutine StartAnime(){
		return behaviour.StartCoroutine( StartAnimeImpl() );
	}

	public void ChangeSpeed( float speed ){
		if( anim.IsValid() ){
			anim.speed = speed;
		}
	}

	public void Skip(){
		if( anim.IsValid() ){
			// Setting time to duration fails the loop test at its next check, so completion runs
			// on the following frame.
			anim.time = anim.duration;
		}
	}

	public void AddCompleteListerner( System.Action action ){
		OnComplete += action;
	}

	public void AddUpdateListerner( System.Action<float> action ){
		OnUpdate += action;
	}

	protected IEnumerator StartAnimeImpl(){
		animator.Play( anim );
		while( anim.time < anim.duration )
		{
			if( OnUpdate != null ){
				// Reports progress as a fraction from 0 to 1: a time of 0.25 in a 1.0 duration
				// reports 0.25.
				OnUpdate( (float)( anim.time / anim.duration ) );
			}
			yield return null;
		}
		animator.Stop();
		if( OnComplete != null ){
			OnComplete();
		}
		anim.Destroy();
	}

	/// <summary>
	/// Runs the same sequence as StartAnimeImpl on obj's Animator, but without progress reporting
	/// or a way to skip.
	/// </summary>
	protected static IEnumerator StartAnime( GameObject obj, AnimationClip clip, float speed, System.Action OnComplete ){
		SimpleAnimetion sanime = new SimpleAnimetion();

		sanime.anim = AnimationClipPlayable.Create( clip );
		sanime.animator = getAnimator( obj );
		sanime.OnComplete = OnComplete;
		sanime.anim.speed = speed;

		sanime.animator.Play( sanime.anim );
		while( sanime.anim.time < sanime.anim.duration ){
			yield return null;
		}
		sanime.animator.Stop();
		if( sanime.OnComplete != null ){
			sanime.OnComplete();
		}
		sanime.anim.Destroy();
	}

	public static void LoopAnime( GameObject obj, AnimationClip clip, float speed ){
		if ( !clip.legacy ){
			// A copy is made so the shared clip asset stays unchanged when it is switched to
			// legacy playback. Its wrapMode is forced to Loop unless it is already Loop or
			// PingPong.
			clip = Object.Instantiate( clip );
			clip.legacy = true;
			if( clip.wrapMode != WrapMode.Loop && clip.wrapMode != WrapMode.PingPong ){
				clip.wrapMode = WrapMode.Loop;
			}
		}
		var anime = getAnimation(obj);

		anime.playAutomatically = false;
		anime.AddClip( clip, clip.name );
		// Applies speed to every state in the Animation, including clips added earlier.
		foreach( AnimationState state in anime ){
			state.speed = speed;
		}

		anime.clip = clip;
		anime.Play();
	}

	/// <summary>
	/// Unlike the LastFrame overloads that take a MonoBehaviour, this returns the enumerator, so
	/// the caller must pass it to StartCoroutine.
	/// </summary>
	public static IEnumerator FirstFrame( GameObject obj, AnimationClip clip, System.Action OnComplete ){
		AnimationClipPlayable anim = AnimationClipPlayable.Create( clip );

		var animator = getAnimator( obj );
		animator.Play( anim );
		// Runs the playable for two frames before Stop and the callback.
		yield return null;
		yield return null;
		animator.Stop();
		if( OnComplete != null ){
			OnComplete();
		}
		anim.Destroy();
	}

	public static Coroutine LastFrame( MonoBehaviour behaviour, AnimationClip clip, System.Action OnComplete ){
		return behaviour.StartCoroutine( LastFrame( behaviour.gameObject, clip, OnComplete ) );
	}

	public static Coroutine LastFrame( MonoBehaviour behaviour, GameObject obj, AnimationClip clip, System.Action OnComplete ){
		return behaviour.StartCoroutine( LastFrame( obj, clip, OnComplete ) );
	}

	protected static IEnumerator LastFrame( GameObject obj, AnimationClip clip, System.Action OnComplete ){
		AnimationClipPlayable anim = AnimationClipPlayable.Create( clip );

		var animator = getAnimator( obj );
		// Starts with time at the duration, so the two frames played sample the end of the clip.
		anim.time = anim.duration;
		animator.Play( anim );
		yield return null;
		yield return null;
		animator.Stop();
		if( OnComplete != null ){
			OnComplete();
		}
		anim.Destroy();
	}
}
