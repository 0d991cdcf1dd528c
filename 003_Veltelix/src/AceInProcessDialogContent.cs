/// <summary>
/// Progress content of the aces' upgrade queue (Data "inProcess" holds an AceInProcessData).
/// </summary>
public class AceInProcessDialogContent : InProgressContent
{
}
