/// <summary>
/// The framed background of an alert dialog; its content is inset by the padding on both sides.
/// </summary>
public class AlertBackgroundControl : BackgroundControl
{
    public AlertBackgroundControl(int padding = 0) : base(padding, "AlertBackground")
    {
    }
}
