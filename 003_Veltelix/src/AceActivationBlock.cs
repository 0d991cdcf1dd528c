/*
 * Shows whether the ace in Data "ace" can be summoned in its city and starts the summoning.
 * AcesUpdate works out the button state and its label from the ace's level and the city's active
 * ace; CreateControls calls it once so the block is filled before any ace change arrives.
 * ActivateClick looks up the active ace again at click time and, when another ace is active, goes
 * through the confirmation dialog.
 */
using EZData;
using UnityEngine;

/// <summary>
/// Summons the ace (Data "ace") for its blessing; with another ace active the player is asked
/// first. TutorialActivateButton is the button the pantheon tutorial points at.
/// </summary>
public class AceActivationBlock : BaseBlock
{
	private readonly Property<GameObject> _privateTutorialActivateButtonProperty = new Property<GameObject>();
	private readonly Property<bool> _privateCanActivateProperty = new Property<bool>();
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public AceActivationBlock(string prefab)
		: base(prefab)
	{
	}

	public Property<GameObject> TutorialActivateButtonProperty { get { return _privateTutorialActivateButtonProperty; } }
	public GameObject TutorialActivateButton { get { return TutorialActivateButtonProperty.GetValue(); } set { TutorialActivateButtonProperty.SetValue(value); } }

	public Property<bool> CanActivateProperty { get { return _privateCanActivateProperty; } }
	public bool CanActivate { get { return CanActivateProperty.GetValue(); } set { CanActivateProperty.SetValue(value); } }

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		AcesUpdate();
	}

	protected override void AcesUpdate()
	{
		base.AcesUpdate();
		// Without data there is no ace to read, so the button and text keep their last values.
		if (Data == null)
			return;
		var ace = Data.Get<DictionaryInfo.Ace>("ace");
		AceData active = DataHelper.GetActiveAce(Data.CityId);
		bool owned = DataHelper.GetAceLevel(ace.Id, Data.CityId) > 0;
		// For example, an owned ace 5 with ace 3 active, or with none active, can be summoned; an
		// owned ace 5 that is already active cannot.
		CanActivate = owned && (active == null || active.Id != ace.Id);
		// Three cases: not yet enhanced, already summoned, or ready to summon.
		Text = !owned ? Language.PantheonAes.YouCanSummonAesAfterEnhanting
			: active != null && active.Id == ace.Id ? Language.PantheonAes.Summoned : Language.PantheonAes.CanToSummon;
	}

	public void ActivateClick()
	{
		// A click does nothing while summoning isn't allowed or while IsWaitCommand is set.
		if (!CanActivate || Server.BasePlugin.IsWaitCommand)
			return;
		var ace = Data.Get<DictionaryInfo.Ace>("ace");
		int cityId = Data.CityId;
		AceData active = DataHelper.GetActiveAce(cityId);
		// CanActivate ruled out this ace being the active one, so an active ace here is another
		// one; the dialog gets both ids and a callback that makes the same Activate call.
		if (active != null)
		{
			PanelManager.ShowHasAlreadyActiveAceDialog(cityId, ace.Id, active.Id, () => CoreBase.Server.Aces.Activate(ace.Id, cityId));
			return;
		}
		CoreBase.Server.Aces.Activate(ace.Id, cityId);
	}
}
