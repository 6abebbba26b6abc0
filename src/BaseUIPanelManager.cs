/*
 * Keeps a list of panels and fades them in or out by name. Add skips a panel already listed. Show
 * turns its identifier into a string, takes the first listed panel whose IsName matches, and runs
 * the fade as a coroutine on this manager. onComplete is called only after the panel's own fade
 * has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseUIPanelManager<T, U> : BaseManager<T>
    where T : BaseManager<T>
    where U : IUIPanel
{

    protected List<U> listPanel = new List<U>();

    /// <summary>
    /// 追加
    /// </summary>
    /// <param name="panel"></param>
    public void Add(U panel)
    {
        if (!listPanel.Contains(panel))
        {
            listPanel.Add(panel);
        }
    }


    /// <summary>
    /// 表示
    /// </summary>
    /// <param name="identifier"></param>
    /// <param name="show"></param>
    public void Show<V>(V identifier, bool show)
    {
        // Page.Title and the string "Title" reach the same panel, since both give "Title" from
        // ToString.
        StartCoroutine(Fade(getPanel(identifier.ToString()), show));
    }

    protected IEnumerator Fade(IUIPanel panel, bool show, System.Action onComplete = null)
    {
        if (show)
        {
            yield return StartCoroutine(panel.FadeIn());
        }
        else
        {
            yield return StartCoroutine(panel.FadeOut());
        }
        //処理してほしかったら
        if (onComplete != null)
        {
            onComplete();
        }
    }


    protected IUIPanel getPanel(string name)
    {
        foreach (var panel in listPanel)
        {
            if (panel.IsName(name))
            {
                return panel;
            }
        }
        return null;
    }
}
