/*
 * Shows a hint block about moving to another kingdom with the elder city teleporter item, worded
 * by castle level. GetCastleState sorts the castle into newbie, regular or elder stages.
 * RefreshState hides the block for newbies or for the stage the user dismissed, and otherwise sets
 * the description and item icon. HideButtonClick stores the dismissed stage in PlayerPrefs, and
 * that entry is reset when the user changes. CreateControls subscribes to building changes so the
 * block follows castle growth, and Clean unsubscribes.
 */
using EZData;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using UnityEngine;

public class DescriptionElderTeleportBlock : BaseBlock
{
	/// <summary>
	/// PlayerPrefs key holding the integer value of the last CastleState the user hid.
	/// </summary>
	protected const string HIDDEN_CASTLE_STATE_KEY = "elderCastleState";
	/// <summary>
	/// RefreshState compares the integer values, so Undefined and Newbie, the two lowest, are never
	/// shown.
	/// </summary>
	protected enum CastleState
	{
		Undefined,
		Newbie,
		Regular,
		Elder
	}

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	public Property<Texture2D> ImageProperty
	{
		get { return _privateImageProperty; }
	}

	public Texture2D Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}

	public Property<string> DescriptionProperty
	{
		get { return _privateDescriptionProperty; }
	}

	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}

	protected readonly DictionaryInfo.Item _teleportItem;
	protected readonly int _teleportMinCastleLevel;

	public DescriptionElderTeleportBlock()
		: base("Blocks/DescriptionElderTeleportBlock")
	{
		_teleportItem = DataHelper.GetItemInfo(ItemType.ElderCityTeleporter, true);
		// Castle level from which teleporting is open. Castle levels above 5 but below it form the
		// Regular stage.
		_teleportMinCastleLevel = (int)CoreBase.Game.Dictionary.GetConstant(CommonConstants.StrongholdMinLevelForTeleport);
	}

	// ============================================
	// LIFECYCLE
	// ============================================

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.BuildingManager.Changed -= BuildingChanged;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		RefreshState();
		CoreBase.Game.BuildingManager.Changed += BuildingChanged;

		// UpdateEvents runs one frame later and returns early if the instance is gone by then.
		Helper.Wait1Frame(UpdateEvents);
	}

	// ============================================
	// PUBLIC METHODS
	// ============================================

	public void HideButtonClick()
	{
		// Stores the current stage, so the block is hidden only while the castle stays in that
		// stage and shows again at the next one.
		PlayerPrefs.SetInt(HIDDEN_CASTLE_STATE_KEY, (int)GetCastleState());
		PlayerPrefs.Save();
		RefreshState();
	}

	public void ElementClick(object param)
	{
		string clickName = param as string;
		if (clickName == "item")
		{
			SoundManager.Instance.PlaySoundByName("click_base");

			PanelData data = new PanelData();
			data.Set("item", _teleportItem);

			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldCityElderTeleportHowGetDialog>(), data);
		}
	}

	// ============================================
	// PROTECTED METHODS
	// ============================================

	protected bool IsStateHiddenByUser(CastleState state)
	{
		// With nothing saved the default is Newbie, a stage that is never shown anyway, so no
		// visible stage starts hidden.
		CastleState hiddenState = (CastleState)PlayerPrefs.GetInt(HIDDEN_CASTLE_STATE_KEY, (int)CastleState.Newbie);
		return hiddenState == state;
	}

	protected CastleState GetCastleState()
	{
		int castleLevel = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Castle).Level;
		// With a teleport minimum of 10: castle level 5 is Newbie, level 8 is Regular, and level
		// 10 or higher is Elder. A minimum of 5 or less makes every level above 5 Elder.
		if (castleLevel <= 5)
			return CastleState.Newbie;
		else if (_teleportMinCastleLevel > castleLevel)
			return CastleState.Regular;
		else
			return CastleState.Elder;
	}

	protected void RefreshState()
	{
		CastleState state = GetCastleState();
		if ((int)state <= (int)CastleState.Newbie || IsStateHiddenByUser(state))
		{
			Visible = false;
			return;
		}

		switch (state)
		{
			case CastleState.Regular:
				Description = GetRegularStateDescription();
				break;
			case CastleState.Elder:
				Description = GetElderStateDescription();
				break;
		}

		SetImage(ImageProperty, _teleportItem.IconURL);
		Visible = true;
	}

	protected virtual string GetRegularStateDescription()
	{
		SimpleJson.JSONNode itemName = Language.Items.Name[_teleportItem.Id];
		// The level and item name are wrapped in colour and underline markup. The [url=item] link
		// is what ElementClick later receives as "item", which opens the how-to-get dialog.
		return string.Format(Language.TeleportToOldKingdoms_Dialog.AfterUpPalaceLeveYouCanMoveAnotherKingdomWithHelpItem,
			"[FFFAAD]" + _teleportMinCastleLevel.ToString() + "[-]",
			"[FFFAAD][u][url=item]" + (string)itemName + "[/url][/u][-]");
	}

	protected virtual string GetElderStateDescription()
	{
		SimpleJson.JSONNode itemName = Language.Items.Name[_teleportItem.Id];
		return string.Format(Language.TeleportToOldKingdoms_Dialog.YouWillAbleMoveAnotherKingdomWithHelpItem,
			"[FFFAAD][u][url=item]" + (string)itemName + "[/url][/u][-]");
	}

	// ============================================
	// PRIVATE METHODS
	// ============================================

	[RuntimeInitializeOnLoadMethod]
	private static void RegisterToResetPrefs()
	{
		// Registers the key at load so the hidden stage is cleared when another user logs in.
		Game.RegisterPrefsKeyToResetOnUserChanged(HIDDEN_CASTLE_STATE_KEY);
	}

	private void BuildingChanged(UpdateTypes updateType, int id, List<string> changedKeys)
	{
		// Only Update events trigger a refresh; other update types are ignored.
		if (updateType == UpdateTypes.Update)
		{
			RefreshState();
		}
	}

	private void UpdateEvents()
	{
		if (!Instance)
			return;

		// Includes inactive children, turning off onDrag on every UIForwardEvents under the block.
		UIForwardEvents[] objects = Instance.GetComponentsInChildren<UIForwardEvents>(true);
		for (int i = 0; i < objects.Length; i++)
		{
			objects[i].onDrag = false;
		}
	}
}
