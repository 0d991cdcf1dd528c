using System.Collections.Generic;
using Data;

/// <summary>
/// Блок армии похода
/// </summary>
public class MarchDetailsArmy : ArmyBaseBlock
{
	/// <summary>
	/// текущий марш
	/// </summary>
	protected readonly MarchBaseData _marchBase;
	
	/// <summary>
	/// Список юнитов в бою
	/// </summary>
    private List<UnitData> _assaultUnitList;

	/// <summary>
	/// количество юнитов
	/// </summary>
	private long _assaultUnitCount;

	/// <summary>
	/// конструктор
	/// </summary>
	/// <param name="march">текущий марш</param>
	public MarchDetailsArmy(MarchBaseData march) : base(GetPrefab(march.Type))
	{
		// _marchBase is assigned only after the base constructor has run, so it is still null
		// while that constructor executes.
		_marchBase = march;

		// подписываемся на обновления маршей
		CoreBase.Game.MarchManager.QueueChanged += MarchChangedHandler;
	}

	/// <summary>
	/// Показывать героя
	/// </summary>
	protected override bool CanShowHero
	{
		get { return DataHelper.CanShowMarchValue(_marchBase, 13); }
	}

	/// <summary>
	/// Показывать уровень героя
	/// </summary>
	protected override bool CanShowHeroLevel
	{
		get { return DataHelper.CanShowMarchValue(_marchBase, 15); }
	}

	/// <summary>
	/// Класс данных марша
	/// </summary>
	protected override BaseData ArmyData
	{
		get { return _marchBase; }
	}

	/// <summary>
	/// идентификатор фантома героя
	/// </summary>
	protected override int FantomId
	{
		get
		{
			// For the player's own march with Data loaded, the hero id comes from the march and
			// HasHero gates it; every other case reads it from the hero carried by the march.
			if ((_marchBase as MarchData) != null && Data != null)
				return _marchBase.HasHero ? _marchBase.FantomId : 0;

			return _marchBase.Hero.FantomId;
		}
	}

	/// <summary>
	/// Герой
	/// </summary>
	protected override HeroData Hero
	{
		get
		{
			// For an own march the current city hero is shown, with HasHero only deciding whether
			// there is one; foreign marches use their own hero data.
			if ((_marchBase as MarchData) != null && Data != null)
				return _marchBase.HasHero ? Data.City.Hero : null;

			return _marchBase.Hero;
		}
	}

	/// <summary>
	/// Советник
	/// </summary>
	protected override CounselorData Counselor
	{
		get
		{
			if ((_marchBase as MarchData) != null && Data != null)
				return _marchBase.HasCounselor ? Data.City.ActiveCounselor : null;

			return _marchBase.Counselor;
		}
	}

	/// <summary>
	/// The total number of units
	/// </summary>
	protected override long UnitsCount
	{
		get
		{
			// City assault marches show the merged total from AddBattlePartyUnits; until
			// CreateControls has built that list, the survivors of this march are used instead.
			if (_assaultUnitList != null &&
				(_marchBase.Type == Braredex.Vikings.Server.API.MarchType.CityAssaultStart ||
				 _marchBase.Type == Braredex.Vikings.Server.API.MarchType.CityAssaultReturn))
				return _assaultUnitCount;

			return _marchBase.SurvivedUnitCount;
		}
	}

	/// <summary>
	///  Юниты
	/// </summary>
	protected override List<UnitData> Units
	{
		get
		{
            if (_assaultUnitList != null &&
                (_marchBase.Type == Braredex.Vikings.Server.API.MarchType.CityAssaultStart ||
                 _marchBase.Type == Braredex.Vikings.Server.API.MarchType.CityAssaultReturn))
                return _assaultUnitList;

			// Never returns null: a missing UnitList gives an empty list. Each unit's Count is its
			// Survived value, not the number sent.
			if (_marchBase.UnitList == null)
			    return new List<UnitData>();

		    var unitList = new List<UnitData>();

			_marchBase.UnitList.ForEach(
				(unit) =>
				{
					unitList.Add(new UnitData
					{
						Id = unit.Id,
						Count = unit.Survived,
						Fraction = unit.Fraction
					});
				}
				);

			return unitList;
		}
	}

	/// <summary>
	/// моя ли армия
	/// </summary>
	protected override bool IsMyMarch
	{
		get { return (_marchBase is MarchData); }
	}

	/// <summary>
	/// Идентификатор пользователя
	/// </summary>
	protected override int UserId
	{
		get { return _marchBase.User.Id; }
	}

	/// <summary>
	/// создаем элементы
	/// </summary>
	protected override void CreateControls()
	{ 
		base.CreateControls();

		// входящий место дислокации
		if (_marchBase is ForeignMarchData)
		{
			// если штурм города
			if (_marchBase.Type == Braredex.Vikings.Server.API.MarchType.CityAssaultStart
				|| _marchBase.Type == Braredex.Vikings.Server.API.MarchType.CityAssaultReturn)
			{
				// The is-check above guarantees this cast succeeds.
				var assaultMarch = (ForeignMarchData)_marchBase;
				// Соединяем все юниты в одну армию
				AddBattlePartyUnits(assaultMarch.AttakersList, assaultMarch.Party);
			}
		}

		// Если войска атакуют город или локу то ставим другой загаловок
		if (_marchBase.Type == Braredex.Vikings.Server.API.MarchType.CityAttack
			|| _marchBase.Type == Braredex.Vikings.Server.API.MarchType.LocationAttack
			|| _marchBase.Type == Braredex.Vikings.Server.API.MarchType.CityAssaultStart
			|| _marchBase.Type == Braredex.Vikings.Server.API.MarchType.CityAssaultReturn)
		{
			ArmyTitleText = (_marchBase is MarchData) ? Language.CommandCenter_MarchMoreDetailed_Screen.Troop : Language.CommandCenter_MarchMoreDetailed_Screen.TroopOfEnemy;
			ArmyCountText = Language.CommandCenter_MarchMoreDetailed_Screen.TotalNumberOfForces;
		}
	}

	/// <summary>
	/// объеденить юнитов основного и остальных игроков
	/// </summary>
	/// <param name="battlePartyDatas"></param>
	/// <param name="mainPlayerData"></param>
	private void AddBattlePartyUnits(List<BattlePartyData> battlePartyDatas, BattlePartyData mainPlayerData)
	{
		// Both are reset so a repeated call rebuilds the totals instead of adding onto the
		// previous ones.
		_assaultUnitList = new List<UnitData>();
		_assaultUnitCount = 0;

		// Объединяем юнитов атакюющего игрока с юнитами остальных игроков
		var parties = new List<BattlePartyData>(battlePartyDatas);
		// The list is copied so that appending the main party leaves the caller's AttakersList
		// unchanged.
		parties.Add(mainPlayerData);

		for (var i = 0; i < parties.Count; i++)
		{
			var party = parties[i];
			for (int j = 0, j_max = party.Units.List.Count; j < j_max; j++)
			{
				var unit = party.Units.List[j];
				var exist = false;

				// Units with the same Id are merged across parties. For example, 10 of Id 3 in one
				// party and 5 of Id 3 in another give one entry with Count 15, and the total grows
				// by 15.
				for (var k = 0; k < _assaultUnitList.Count; k++)
				{
					var u = _assaultUnitList[k];

					if (u.Id != unit.Id)
						continue;

					exist = true;
					u.Count += unit.Survived;
					_assaultUnitCount += unit.Survived;
					break;
				}

				if (!exist)
				{
					_assaultUnitList.Add(new UnitData
					{
						Id = unit.Id,
						Count = unit.Survived,
						Fraction = unit.Fraction
					});
					_assaultUnitCount += unit.Survived;
				}
			}
		}

		// Сортируем по UnitType
		_assaultUnitList.Sort((u1, u2) => u1.Id - u2.Id); 

		// This runs after the merge and the ascending sort by Id, so the hero and unit rows are
		// rebuilt from the combined list.
		UpdateHero();
		UpdateUnits();
	
	}

	/// <summary>
	/// Возвращает префаб для классов
	/// Да, костыль
	/// </summary>
	/// <param name="type">класс</param>
	/// <returns></returns>
	protected static string GetPrefab(Braredex.Vikings.Server.API.MarchType type)
	{
		// This is static because it is evaluated in the base constructor call, before any instance
		// field is set. Every other march type gets an empty string.
		if (type == Braredex.Vikings.Server.API.MarchType.MonsterStart)
			return "Common/ArmyHeroMonsterBlock";

		if (type == Braredex.Vikings.Server.API.MarchType.AllianceMonsterAttack)
			return "Common/ArmyCounselorMonsterBlock";
            
		return string.Empty;
	}

	/// <summary>
	/// Очищение
	/// </summary>
	public override void Clean()
	{
		// The handler is removed first so that no queue update can reach a block that is being
		// cleaned.
		CoreBase.Game.MarchManager.QueueChanged -= MarchChangedHandler;
		base.Clean();
	}

	/// <summary>
	/// Обновит список марше
	/// </summary>
	private void MarchChangedHandler(UpdateTypes type, int cityId, List<string> list)
	{
		// Updates for another city, or batches without this march's TimerKey, are ignored. Only
		// Update redraws; other update types do nothing here.
		if (Data == null || cityId != Data.CityId
			|| !list.Contains(_marchBase.TimerKey))
			return;

		if (type == UpdateTypes.Update)
			UpdateUnits();
	}

	/// <summary>
	/// Обновление юнитов
	/// </summary>
	protected override void UpdateUnits()
	{
        // Children are cleared first so that repeated refreshes do not stack duplicate hint
        // blocks.
        CleanChilds();

        // When key 9 is not shown, only the formatted total and a watchtower hint appear; no unit
        // rows are built.
        if (!DataHelper.CanShowMarchValue(_marchBase, 9))
        {
            UnitCount = Helper.FormatNumberWithSeparator(UnitsCount, ",", false);
            AddChild(new SimpleTextBlock(Language.CommandCenter_MarchMoreDetailed_Screen.ImproveBuildingWatchTowerToGetInformationAboutEnemyTroopThatIsAttackingYou, 5));
            return;
        }

        // Key 11 is checked before 15. The counter type falls from Invisible to Near to Default,
        // and it is set before base.UpdateUnits is called.
        if (!DataHelper.CanShowMarchValue(_marchBase, 11))
        {
            AddChild(new SimpleTextBlock(Language.CommandCenter_MarchMoreDetailed_Screen.ImproveBuildingWatchTowerToGetInformationAboutExactNumberOfTroopOfEnemyThatIsAttackingYou, 5));
            _counterType = ArmyUnit.UnitCounterType.Invisible;
        }
        else if (!DataHelper.CanShowMarchValue(_marchBase, 15))
            _counterType = ArmyUnit.UnitCounterType.Near;
        else
            _counterType = ArmyUnit.UnitCounterType.Default;

        base.UpdateUnits();
    }
}
