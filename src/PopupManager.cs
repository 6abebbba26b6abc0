/*
 * Lets buttons open popups and lets popups close themselves through the PopupManager singleton.
 * Popups are found by the ToString name of their identifier. Popup roots register through AddThis
 * and hide themselves in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


[RequireComponent(typeof(Button))]
public abstract class BasePopupButton<T> : MonoBehaviour where T :struct
{
    [SerializeField]
    private T page;

    private Button button;

    protected virtual void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(ShowPopup);
    }
    
    public void ShowPopup()
    {
        PopupManager.Instance.Show(page, true);
    }
}

[RequireComponent(typeof(CanvasGroup))]
public abstract class BasePopupRoot<T> : BaseUIPanel<T>, IPopupRoot
    where T :struct
{
   
    protected override void AddThis()
    {
        PopupManager.Instance.Add(this);
    }

    protected override void Start()
    {
        base.Start();
        SetActive(false);
    }
    public void Close()
    {
        // Closing goes back through the manager with false, the same path a button uses with true
        // to open.
        PopupManager.Instance.ShowPopup(identify, false);
    }
}

public class PopupManager : BaseUIPanelManager<PopupManager,IUIPanel>
{

    public void ShowPopup<T>(T popup, bool show)
    {
        Show(popup, show);
    }

    /// <summary>
    /// Unlike ShowPopup, this sets the active state on the panel directly instead of going through
    /// Show.
    /// </summary>
    public void SetActive<T>(T popup, bool active)
    {
        var p = getPanel(popup.ToString());
        p.SetActive(active);
    }
}
