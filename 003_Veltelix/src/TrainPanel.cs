/// <summary>
/// The HUD's training panel; it shows and hides like the other HUD panel controls.
/// </summary>
public class TrainPanel : PanelControl
{
}
