/*
 * Connects buttons to page switching through the PageManager singleton. A BasePageButton sends its
 * serialized page value on click, and the manager turns it into a name with ToString to find a
 * registered panel. Page roots register through AddThis and stay visible after Start only when
 * marked as the default page. A page change runs as a coroutine that fades the active page out
 * before fading the requested one in.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


[RequireComponent(typeof(Button))]
public abstract class BasePageButton<T> : MonoBehaviour
    where T : struct
{
    /// <summary>
    /// The value is passed through ToString before lookup, so its text must match the target root's
    /// name.
    /// </summary>
    [SerializeField]
    protected T page;

    private Button button;

    protected virtual void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(ChangePage);
    }

    public virtual void ChangePage()
    {
        PageManager.Instance.ChangePage(page);
    }
}

[RequireComponent(typeof(CanvasGroup))]
public abstract class BasePageRoot<T>
    : BaseUIPanel<T>, IPageRoot
    where T : struct
{
    [SerializeField]
    public bool defaultPage; //@@デフォルトページかどうか？

    protected override void AddThis()
    {
        PageManager.Instance.Add(this);
    }

    protected override void Start()
    {
        base.Start();

        // Every root without the flag is hidden here, so a scene usually marks one root as the
        // default page.
        if (defaultPage)
        {
            SetActive(true);
        }
        else
        {
            SetActive(false);
        }
       
    }

  
}

public class PageManager : BaseUIPanelManager<PageManager, IUIPanel>
{
    
    /// <summary>
    /// 引数の名前のページヘ移動する。
    /// フェードアウトからのフェードインになります。
    /// </summary>
    /// <param name="identifer"></param>
    public void ChangePage<T>(T identifer)
    {
        StartCoroutine(FadePages(identifer.ToString()));
        
    }


    /// <summary>
    /// ページのフェードアウト・フェードインのコルーチン関数
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    protected IEnumerator FadePages(string name)
    {
        // The active page is taken and faded out before the new name is looked up, so it fades
        // even when that name is missing.
        var oldPage = getActive();

        if (oldPage != null)
        {
            yield return Fade(oldPage, false);
        }

		var newPage = getPanel (name);
		// When the lookup fails, the old page has already faded out and nothing fades in.
		if (newPage == null) {
			Debug.Log ("not found page," + name);
			yield break;
		}
        yield return Fade(newPage, true);


    }

    /// <summary>
    /// Returns the first panel in list order whose IsActive is true. It returns null when none is
    /// visible, as on a first change with no default page, and then the fade-out is skipped.
    /// </summary>
    protected IUIPanel getActive()
    {
        foreach (var panel in listPanel)
        {
            if (panel.IsActive())
            {
                return panel;
            }
        }
        return null;
    }

    public void SetInteractable<T>(T p, bool interactable)
    {
        var panel = getPanel(p.ToString());
        panel.SetInteractable(interactable);
    }
}
