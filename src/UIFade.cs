/*
 * Fades a UI object by driving a CanvasGroup's alpha. The static Fade and Cancel methods hand the
 * work to BaseFade, with UIFade as the component type.
 */
using UnityEngine;
using static BaseFade;

/// <summary>
/// UIを消したり出したりする
/// </summary>
public class UIFade : BaseFade {

	private CanvasGroup canvasGroup;
	private void Awake()
	{
		// Awake makes sure a CanvasGroup exists, reusing one already on the object, before
		// SetAlpha is called.
		canvasGroup = gameObject.GetComponent<CanvasGroup> ();
		if (canvasGroup == null) {
			canvasGroup = gameObject.AddComponent<CanvasGroup> ();
		}
	}


	protected override void SetAlpha(float alpha)
	{
		canvasGroup.alpha = alpha;
	}

	static public void Fade(GameObject gameObject, bool fadeIn, Callback onComplete)
	{
		StartFade<UIFade> (gameObject, fadeIn, DefaultDuration, onComplete);
	}

	static public void Fade(GameObject gameObject, bool fadeIn, float duration, Callback onComplete)
	{
		StartFade<UIFade> (gameObject, fadeIn, duration, onComplete);
	}

	static public void Cancel(GameObject gameObject)
	{
		BaseFade.Cancel<UIFade> (gameObject);
	}
}
