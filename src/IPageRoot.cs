/*
 * Marks a panel that PageManager switches between as a page.
 */
public interface IPageRoot : IUIPanel {
}
