/// <summary>
/// Button that moves to the page chosen in its page field.
/// </summary>
public class PageButton : BasePageButton<Page> {
}
