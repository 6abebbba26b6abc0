/*
 * Places the popup root at its parent's origin once the base start-up has run, by zeroing both its
 * local and anchored positions.
 */
using UnityEngine;

public class PopupRoot : BasePopupRoot<Popup>
{
    // Use this for initialization
    protected override void Start ()
    {
        base.Start ();
        var transform =  this.transform as RectTransform;
        transform.localPosition = Vector3.zero;
        transform.anchoredPosition = Vector3.zero;
    }
}
