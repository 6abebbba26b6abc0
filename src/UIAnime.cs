/*
 * Serializable settings for playing an AnimationClip on a target object through SimpleAnimetion.
 * Anime activates the target, records the target's Animator enabled flag and controller, skips any
 * run still in progress, and starts a new run. That run's completion callback optionally hides the
 * target, restores the recorded Animator settings and calls onComplete. With no clip, Anime
 * finishes at once: it hides and calls back synchronously and returns null. getBehaviour supplies
 * the MonoBehaviour that hosts the run, adding an empty one when the target has none.
 */
using UnityEngine;
using System;

[Serializable]
public class UIAnime
{
	[SerializeField]
	public GameObject target;

	[SerializeField]
	public AnimationClip anime;

	[SerializeField]
	public float speed = 1f;

	protected MonoBehaviour getBehaviour()
	{
		if (mono != null) {
			return mono;
		}
		// The first MonoBehaviour found on the target is cached in mono and reused on later calls.
		mono = target.GetComponent<MonoBehaviour> ();
		if (mono == null) {
			mono = target.AddComponent<EmptyBehaviour> ();
		}
		
		return mono;
	}

	protected class AnimatorInfo
	{
		public bool enabled;
		public RuntimeAnimatorController controller;
	}

	protected AnimatorInfo info;

	public void InitHide()
	{

		target.transform.localPosition = Vector3.zero;
		target.SetActive (false);
	}

	public void Init()
	{

		target.transform.localPosition = Vector3.zero;
		target.SetActive (true);
	}

	SimpleAnimetion sanime;

	MonoBehaviour mono;


	public Coroutine Anime(bool hide, Action onComplete)
	{
		return Anime (hide, speed, onComplete);
	}

	public void AnimeLoop(float speed)
	{
		if (target != null) {
			target.SetActive (true);
		}
		if (anime != null) {
			SimpleAnimetion.LoopAnime(target, anime, speed);
		}
	}


	public Coroutine Anime(bool hide, float speed, Action onComplete)
	{
		Debug.Log ("speed:" + speed);
		if (target != null) {
			target.SetActive (true);
			Debug.Log ("set active");
		}
		if (anime == null) {
			if (hide) {
				target.SetActive (false);
			}
			if (onComplete != null) {
				onComplete ();
			}
			return null;
		} 
		Debug.Log ("anime != null");
		var animator = target.GetComponent<Animator> ();
		if (animator != null) {
			// The settings are recorded here so the completion callback can put them back after
			// the clip has played.
			info = new AnimatorInfo ();
			info.enabled = animator.enabled;
			info.controller = animator.runtimeAnimatorController;

		}

		// Any earlier run on this target is skipped before sanime is replaced by the new one.
		if (sanime != null) {
			Debug.Log("skip");
			sanime.Skip ();
		}
		sanime = SimpleAnimetion.Create (getBehaviour (), 
			                anime,
			                speed,
			                () => {
				Debug.Log ("finish");
						// Clearing sanime here means a later Skip or Anime call no longer reaches
						// this finished run.
						sanime = null;
						if (hide) {
							target.SetActive (false);
						}
						if (info != null) {
							animator.enabled = info.enabled;
							animator.runtimeAnimatorController = info.controller;
							info = null;
						}
						if (onComplete != null) {
							onComplete ();
						}
		});
		Debug.Log ("start");
		return sanime.StartAnime ();
	}

	public void Skip()
	{
		if (sanime != null) {
			sanime.Skip ();
		}
	}

	protected class EmptyBehaviour : MonoBehaviour {

	}
}
