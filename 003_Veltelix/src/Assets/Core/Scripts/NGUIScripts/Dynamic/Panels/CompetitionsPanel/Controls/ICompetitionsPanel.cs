namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.Controls
{
	/// <summary>
	/// A panel that lists the competitions.
	/// </summary>
	public interface ICompetitionsPanel
	{
	}
}
