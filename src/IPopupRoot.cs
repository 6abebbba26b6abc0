/*
 * Marks a panel that PopupManager shows over the pages as a popup.
 */
public interface IPopupRoot : IUIPanel {
}
