/*
 * Shows and hides a panel through its own GameObject and CanvasGroup, with optional fade clips and
 * two inspector events. FadeIn activates the object transparent and not interactable, raises
 * OnEnable(true) and plays the clip. Then it makes the panel opaque and interactable and raises
 * OnShow(true). FadeOut runs the mirror order: OnShow(false) first, and OnEnable(false) after
 * deactivating. The active flag, set at the start of each fade, makes a repeated fade in the same
 * direction do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

/// <summary>
/// インスペクタから使うイベント
/// </summary>
[System.Serializable]
public class UIEvent : UnityEvent<bool>
{

}

/// <summary>
/// 出現・非表示のアニメーションクリップのセット
/// </summary>
[System.Serializable]
public class FadeClip
{
    [SerializeField]
    public AnimationClip FadeInAnim;    //出現アニメーション

    [SerializeField]
    public AnimationClip FadeOutAnim; //非表示アニメーション
}



// Panel等を統合
[RequireComponent(typeof(CanvasGroup))]
public abstract class BaseUIPanel<T> :MonoBehaviour, IUIPanel
{
    /// <summary>
    /// IsName compares identify's ToString with the given name, so the enum value Title matches the
    /// string "Title".
    /// </summary>
    [SerializeField]
    protected T identify;
    [SerializeField]
    private FadeClip FadeAnime; //アニメーション

    /* インスペクタから使う処理 */
    [SerializeField]
    UIEvent OnEnable = new UIEvent();
    [SerializeField]
    UIEvent OnShow = new UIEvent();


    private bool active; //アクティブ判定
    protected CanvasGroup canvasGroup;

    //Panel管理
    //Popup管理
    //Page管理
    protected abstract void AddThis();

    protected virtual void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        AddThis();
    }

    /// <summary>
    /// アクティブ判定
    /// </summary>
    /// <returns></returns>
    public bool IsActive()
    {
        if (active)
        {
            return true;
        }
        return false;
    }

    public void SetActive(bool active)
    {
        // SetActive can run before Start has fetched the CanvasGroup, so it is fetched here if
        // needed.
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }
        this.active = active;
        gameObject.SetActive(active);
        // Alpha is forced to 1 either way, and interactable follows the flag; no clip plays and no
        // event is raised.
        canvasGroup.alpha = 1;
        canvasGroup.interactable = active;
    }

    /// <summary>
    /// 非表示にする
    /// </summary>
    /// <returns></returns>
    public IEnumerator FadeOut()
    {
        if (active)
        {
            //表示
            Debug.Log("fade out");
            active = false;
            canvasGroup.interactable = false;
            OnShow.Invoke(false); //インスペクタ設定
            //非表示アニメーション制御
            if (FadeAnime.FadeOutAnim != null)
            {

                yield return SimpleAnimetion.StartAnime(this, FadeAnime.FadeOutAnim, 1, () =>
                {
                    // Alpha returns to 1 after deactivation; FadeIn sets it to 0 again when the
                    // panel next appears.
                    gameObject.SetActive(false);
                    canvasGroup.alpha = 1;
                    OnEnable.Invoke(false); //インスペクタ設定
                });
            }
            else
            {
                gameObject.SetActive(false);
                canvasGroup.alpha = 1;
                OnEnable.Invoke(false); //インスペクタ設定
            }
        }
        else
        {
            Debug.Log("not active");
        }
    }

    /// <summary>
    /// 出現する
    /// </summary>
    /// <returns></returns>
    public IEnumerator FadeIn()
    {
        if (!active)
        {
            active = true;
            gameObject.SetActive(true);
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            OnEnable.Invoke(true); //インスペクタ設定
            if (FadeAnime.FadeInAnim != null)
            {
                yield return SimpleAnimetion.StartAnime(this, FadeAnime.FadeInAnim, 1, () =>
                {
                    canvasGroup.alpha = 1;
                    canvasGroup.interactable = true;
                    OnShow.Invoke(true); //インスペクタ設定
                });
            }
            else
            {
                canvasGroup.alpha = 1;
                canvasGroup.interactable = true;
                OnShow.Invoke(true); //インスペクタ設定
            }


        }
    }

    public bool IsName(string name)
    {
        if (identify.ToString() == name)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// canvasGroup is null until Start or SetActive has run.
    /// </summary>
    public void SetInteractable(bool interactable)
    {
        canvasGroup.interactable = interactable;
    }
}
