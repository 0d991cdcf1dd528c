namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.Controls
{
	/// <summary>
	/// A slot of the competitions list that builds its entry while in view and drops it outside.
	/// </summary>
	public interface ICompetitionItemContainer
	{
		void Enable();

		void Disable();
	}
}
