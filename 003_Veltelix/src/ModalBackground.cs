/// <summary>
/// The framed background of a modal dialog's body; its controls stack inside it.
/// </summary>
public class ModalBackground : BackgroundControl
{
    public ModalBackground() : base(0, "ModalBackground")
    {
    }
}
