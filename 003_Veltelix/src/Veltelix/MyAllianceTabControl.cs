/*
 * Drops the menu title block and fills the scroll with the description block and its show/hide
 * button. The button is shown only when the description is visible, and the description is shown
 * only when the button is visible and expanded.
 */
using Data;

namespace Veltelix
{
	public class MyAllianceTabControl : global::MyAllianceTabControl
	{
		private AllianceDescriptionBlockBase _description;
		private AllianceDescriptionBlockButton _descriptionButton;

		public MyAllianceTabControl()
		{
		}

		protected override void AddMenuTitleBlock()
		{
		}

        protected override void AddDescriptionBlock()
		{
			_scroll.AddChild<AllianceDescriptionBlockBase>(_description = IoCSetup.Resolve<AllianceDescriptionBlock>());
			_scroll.AddChild<AllianceDescriptionBlockButton>(_descriptionButton = IoCSetup.Resolve<AllianceDescriptionBlockButton>());
			_descriptionButton.DiscriptionVisibleChanged += DiscriptionVisibleChangedHandler;
			_description.ViewUpdated += ViewUpdatedHandler;
			// Called once after subscribing, so a ViewUpdated from this first update is handled.
			DiscriptionVisibleChangedHandler();
		}
		
		private void DiscriptionVisibleChangedHandler()
		{
			_description.UpdateView();
		}

		private void ViewUpdatedHandler()
		{
			_descriptionButton.Visible = _description.Visible;
			_description.Visible = _descriptionButton.Visible && _descriptionButton.DescriptionVisible;
		}
	}
}
