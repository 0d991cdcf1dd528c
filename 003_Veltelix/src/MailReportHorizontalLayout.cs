/// <summary>
/// A row of a report holding the two sides' blocks side by side.
/// </summary>
public class MailReportHorizontalLayout : HorizontalLayout
{
}
