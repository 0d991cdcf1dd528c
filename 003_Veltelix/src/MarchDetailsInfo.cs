/*
 * Shows a horizontal march info block whose prefab binds to EZData properties: position text, info
 * visibility and two speedup visibility flags. The constructor sets InfoVisibility from whether
 * the march has a real user, and RightUnknownVisible can hide it again. Each data update refreshes
 * the base data and then the position text. The description methods choose a localized template by
 * march direction and whether the target is a city, then fill in user or location names. The
 * statistics button subscribes a one-shot handler before sending its request, and the handler
 * opens the enemy player panel once the reply for this march's user arrives.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Блок с иконкой корабля и подробной информацией о походе
/// </summary>
public abstract class MarchDetailsInfo : MarchInfoBase
{
	/// <summary>
	/// The march given to the constructor; DetailBtnClick and the statistic handler read its user
	/// id.
	/// </summary>
	private Data.MarchBaseData _march;
	/// <summary>
	/// Backing store for Position; the wrapper reads and writes the value through GetValue and
	/// SetValue.
	/// </summary>
	private readonly Property<string> _privatePositionProperty = new Property<string>();

	public Property<string> PositionProperty
	{
		get { return _privatePositionProperty; }
	}

	public string Position
	{
		get { return PositionProperty.GetValue(); }
		set { PositionProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateInfoVisibilityProperty = new Property<bool>();


	public Property<bool> InfoVisibilityProperty
	{
		get { return _privateInfoVisibilityProperty; }
	}

	public bool InfoVisibility
	{
		get { return InfoVisibilityProperty.GetValue(); }
		set { InfoVisibilityProperty.SetValue(value); }
	}

	protected MarchDetailsInfo(Data.MarchBaseData march)
		: base(march, "BuildingsPanel/CommandCenter/MarchDetail/Info")
	{
		_march = march;

		// A missing user or a user id of 0 hides the info, so a march without a user never offers
		// statistics.
		if (march.User == null || march.User.Id == 0)
		{
			InfoVisibility = false;
		}
		else
		{
			InfoVisibility = true;
		}

		// This check runs last, so RightUnknownVisible hides the info even when the march has a
		// real user.
		if (RightUnknownVisible)
		{
			InfoVisibility = false;
		}
	}

	#region Ships

	private readonly Property<bool> _privateSpeedupMiddleVisibleProperty = new Property<bool>();

	public Property<bool> SpeedupMiddleVisibleProperty
	{
		get { return _privateSpeedupMiddleVisibleProperty; }
	}

	public bool SpeedupMiddleVisible
	{
		get { return SpeedupMiddleVisibleProperty.GetValue(); }
		set { SpeedupMiddleVisibleProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateSpeedupRightVisibleProperty = new Property<bool>();

	public Property<bool> SpeedupRightVisibleProperty
	{
		get { return _privateSpeedupRightVisibleProperty; }
	}

	public bool SpeedupRightVisible
	{
		get { return SpeedupRightVisibleProperty.GetValue(); }
		set { SpeedupRightVisibleProperty.SetValue(value); }
	}

	#endregion

	public override Transform ContentTransform
	{
		// The transform named "content" is looked up again on every read.
		get { return Find("content"); }
	}

	public override Point PreferableSize
	{
		get
		{
			// ORs the Visible flag of every child; with zero children it stays false. The result
			// is passed to the size controller before base.PreferableSize is read.
			bool isAnyVisible = false;

			for (int i = 0; i < ChildCount; i++)
			{
				isAnyVisible |= GetChild(i).Visible;
			}

			_preferableSizeController.SetParameter("isAnyVisible", isAnyVisible);

			return base.PreferableSize;
		}
	}

	/// <summary>
	/// Клик по кнопке получить статистику
	/// </summary>
	public void DetailBtnClick()
	{
		// With no user there is no id to request, so the click does nothing.
		if (_march.User == null)
			return;

		// The handler is subscribed before the request so a reply raised during RequestStatistic
		// is not missed. The handler removes itself after the reply for this user.
		CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
		CoreBase.Game.EnemyManager.RequestStatistic(_march.User.Id);
	}

	/// <summary>
	/// Клик на кнопку перейти
	/// </summary>
	public void GoToPoint()
	{
		CoreBase.Game.KingdomManager.NavigateToLocation(MarchBase.Location.Point, true);
	}

	public override void Clean()
	{
		base.Clean();

		// Removes the statistic handler in case no matching reply arrived before cleanup; removing
		// a handler that is not subscribed leaves the event unchanged.
		CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
	}

	/// <summary>
	/// создание элементов
	/// </summary>
	protected virtual void CreateButtons()
	{
	}

	/// <summary>
	/// Создание контрола
	/// </summary>
	protected override void CreateControls()
	{
		// The layout type is set before base.CreateControls, so the base build already uses the
		// horizontal layout.
		_layoutType = LayoutType.Horizontal;

		// Subclass buttons are created before the base controls; the hook is empty here.
		CreateButtons();

		// The sound plays each time the controls are built.
		SoundManager.Instance.PlaySoundByName("campaigns");

		base.CreateControls();
	}

	/// <summary>
	/// Обновление данных
	/// </summary>
	protected override void UpdateData()
	{
		base.UpdateData();

		// The position updates after the base data, so it uses the refreshed march.
		UpdatePosition();
	}

	/// <summary>
	/// Обновление позиции
	/// </summary>
	protected virtual void UpdatePosition()
	{
		// Own marches show the march target; foreign marches show this player's own city point,
		// since the target is the player.
		Point point = MarchBase.Location.Point;

		if (!IsMyMarch)
			point = Data.City.Point;

		Position = Helper.CoordToUIString(point, true);
	}

	/// <summary>
	/// Описание атаки
	/// </summary>
	protected override string GetAttackDescription()
	{
		// For an attack on this player, the attacker's name appears only when CanShowMarchValue
		// allows value 3; otherwise the unknown-jarl text is used.
		if (!IsMyMarch)
		{
			if (!DataHelper.CanShowMarchValue(MarchBase, 3))
			{
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YourLocationNAttacksUnknownJarl), GetMyLocationName());
			}
			return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YourLocationNAttacksJarlN), GetMyLocationName(), GetOtherUserName());
		}

		// True when the target is a city, which selects the jarl-name template instead of the
		// location-name one.
		bool type = MarchBase.Location.Type == LocationType.City;

		switch (MarchBase.Direction)
		{
			case Braredex.Vikings.Server.API.MarchDirection.Forth:
			case Braredex.Vikings.Server.API.MarchDirection.ForthAttack:
				{
					if (type)
						return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackCityOfJarlN), GetOtherUserName());

					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackLocationN), GetOtherLocationName());
				}

			// An attack march in ReverseAttack direction is described as resource production at
			// the location.
			case Braredex.Vikings.Server.API.MarchDirection.ReverseAttack:
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ResourceProductionInLocationNInProgress), GetOtherLocationName());

			case Braredex.Vikings.Server.API.MarchDirection.Back:
				{
					if (type)
						return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherUserName());
					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetOtherLocationName());
				}

			default:
				return "TODO";
		}
	}

	/// <summary>
	/// Описание подкрепления армии
	/// </summary>
	protected override string GetReinforceDescription()
	{
		bool type = MarchBase.Location.Type == LocationType.City;

		switch (MarchBase.Direction)
		{
			case Braredex.Vikings.Server.API.MarchDirection.Forth:
			case Braredex.Vikings.Server.API.MarchDirection.ForthAttack:
				{
					// An incoming reinforcement from another player names that jarl and this
					// player's location, whatever the location type.
					if (!IsMyMarch)
						return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.JarlNSentReinforcementToLocationN), GetOtherUserName(), GetMyLocationName());

					if (type)
						return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentReinforcementsToJarlN), GetOtherUserName());

					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ReinforceSendInLocationN), GetOtherLocationName());
				}

			case Braredex.Vikings.Server.API.MarchDirection.Back:
				{
					if (type)
						return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherUserName());
					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetOtherLocationName());
				}

			default:
				return "TODO";
		}
	}

	/// <summary>
	/// Описание шпионажа
	/// </summary>
	protected override string GetSpyDescription()
	{
		bool type = MarchBase.Location.Type == LocationType.City;

		switch (MarchBase.Direction)
		{
			case Braredex.Vikings.Server.API.MarchDirection.Forth:
			case Braredex.Vikings.Server.API.MarchDirection.ForthAttack:
			// For spying, ReverseAttack is grouped with the forward directions and uses the same
			// sent-espionage texts.
			case Braredex.Vikings.Server.API.MarchDirection.ReverseAttack:
				{
					if (type)
						return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentEspionageIntoCityJarlN), GetOtherUserName());

					return string.Format(GetDescriptionText(Language.ReportsMoreDetailed_Dialogs.YouSentEspionageToLocationN), GetOtherLocationName());
				}

			case Braredex.Vikings.Server.API.MarchDirection.Back:
				{
					if (type)
						return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherUserName());
					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetOtherLocationName());
				}

			default:
				return "TODO";
		}
	}

	/// <summary>
	/// Описание помощь
	/// </summary>
	protected override string GetSupportDescription()
	{
		switch (MarchBase.Direction)
		{
			case Braredex.Vikings.Server.API.MarchDirection.Forth:
			case Braredex.Vikings.Server.API.MarchDirection.ForthAttack:
				{
					// Own support marches name the receiving jarl and location; incoming ones name
					// only the sender.
					if (IsMyMarch)
						return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentResourcesToJarlNInCityN), GetOtherUserName(), GetOtherLocationName());

					return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.JarlNSentYouResources), GetOtherUserName());
				}

			case Braredex.Vikings.Server.API.MarchDirection.Back:
				return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherLocationName());

			default:
				return "TODO";
		}
	}

	/// <summary>
	/// Обработчик события получения статистики
	/// </summary>
	/// <param name="v"></param>
	private void EnemyManager_StatisticReceived(Data.UserStatistic v)
	{
		// Statistics of other players, asked for elsewhere, are not this march's.
		if (v.User.Id != _march.User.Id)
			return;

		// The handler removes itself only on a reply for this march's user. For example, a reply
		// for user 12 while waiting for user 40 keeps the subscription until user 40's reply.
		CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;

		// Opens the enemy player panel on its Info tab with the received statistics.
		PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
	}
}
