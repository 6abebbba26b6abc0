/*
 * Page root that, after the base setup, asks PageManager to change to its own page when
 * defaultFadeIn is set, and then resets its RectTransform position to zero.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 移動に使った
/// </summary>
public class PageRoot: BasePageRoot<Page>{
	[SerializeField]
	private bool defaultFadeIn;

	protected override void Start()
	{
		base.Start();
		if(defaultFadeIn)
		{   
			Debug.Log("start fade in.");
			PageManager.Instance.ChangePage(identify);
		}

		// ページコンテナでPage位置がずれるのを強制対応
		var rt = this.transform as RectTransform;
		rt.localPosition = Vector3.zero;
		rt.anchoredPosition = Vector3.zero;
	}
}
