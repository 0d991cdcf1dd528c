/// <summary>
/// How to play, from the main menu: the help pages in the in-game browser.
/// </summary>
public class HowToPlayPanel : HelpBrowserPanel
{
}
