/*
 * Button row for the emperor dignity dialog. The constructor decides once whether the presents
 * button is visible: only for the local emperor. Presents opens the throne battle winners panel
 * with argument 2, and close returns to the previous panel.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace DignityInfoDialogs
{
	public class EmperorDignityButtonsControl : DynamicControl
	{
		private readonly Property<bool> _privatePresentsButtonVisibleProperty = new Property<bool>();

		public Property<bool> PresentsButtonVisibleProperty => _privatePresentsButtonVisibleProperty;

		public bool PresentsButtonVisible
		{
			get
			{
				return PresentsButtonVisibleProperty.GetValue();
			}
			set
			{
				PresentsButtonVisibleProperty.SetValue(value);
			}
		}

		public EmperorDignityButtonsControl()
			: base("ThroneBattle/DignityInfoDialogs/EmperorDignityButtonsControl")
		{
			PresentsButtonVisible = DataHelper.IsMeEmperor;
		}

		public void PresentsClick()
		{
			PanelManager.OpenThroneBattleWinners(2);
		}

		public void CloseClick()
		{
			PanelManager.Back();
		}
	}
}
