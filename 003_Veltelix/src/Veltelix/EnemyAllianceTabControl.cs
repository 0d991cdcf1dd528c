/*
 * After the base description block, adds an alliance description and a show/hide button to the
 * scroll, and keeps the visibility of the two in step.
 */
using Data;

namespace Veltelix
{
	public class EnemyAllianceTabControl : global::EnemyAllianceTabControl
	{
		private AllianceDescriptionBlockBase _description;
		private AllianceDescriptionBlockButton _descriptionButton;

		public EnemyAllianceTabControl(AllianceData allianceData) : base(allianceData)
		{
		}

		protected override void AddDescriptionBlock()
		{
			base.AddDescriptionBlock();
			_description = _scroll.AddChild<EnemyAllianceDescriptionBlock>(IoCSetup.Resolve<EnemyAllianceDescriptionBlock>(AllianceData));
			_descriptionButton = _scroll.AddChild<AllianceDescriptionBlockButton>(IoCSetup.Resolve<AllianceDescriptionBlockButton>());
			_descriptionButton.DiscriptionVisibleChanged += DescriptionVisibleChangedHandler;
			_description.ViewUpdated += ViewUpdatedHandler;
			// Runs once after both subscriptions, so a ViewUpdated raised by this first UpdateView
			// is already handled.
			DescriptionVisibleChangedHandler();
		}
		
		private void DescriptionVisibleChangedHandler()
		{
			_description.UpdateView();
		}

		private void ViewUpdatedHandler()
		{
			_descriptionButton.Visible = _description.Visible;
			// The button takes the visibility the description has after its update. The
			// description then stays visible only while the button is shown and set to expanded.
			_description.Visible = _descriptionButton.Visible && _descriptionButton.DescriptionVisible;
		}
	}
}
