/// <summary>
/// Button that shows the popup chosen in its page field.
/// </summary>
public class PopupButton : BasePopupButton<Popup> {
}
