/// <summary>
/// Tracks which human an armor item belongs to, and whether that human has it equipped, by asking
/// HumanDataProvider.GetSuitableForArmorData with the armor and the initially selected provider.
/// UpdateProvider runs at construction and again whenever the current human's Changed or
/// ArmorChanged fires. It returns early when neither the provider nor its HumanData changed;
/// otherwise it moves its subscriptions to the new provider. It then refreshes ArmorData by
/// UniqueId from that human's equipped armor, falling back to the user's armor collection. It
/// raises EquipChanged when the equip state flips, then HumanChanged. Changed and ArmorChanged hook
/// the human provider only while they have listeners, re-running UpdateProvider before forwarding.
/// </summary>
public class ArmorHumanDataProvider
{
	#region Properties

	public Data.ArmorData ArmorData { get; private set; }
	public HumanDataProvider HumanProvider { get; private set; }
	public bool IsEquipped { get; private set; }

	#endregion

	#region Events

	public event ParameterHandler<HumanDataProvider> HumanChanged;
	public event ParameterHandler<bool> EquipChanged;

	public event EmptyHandler Changed
	{
		add
		{
			if (_changed == null)
			{
				HumanProvider.Changed += ChangedHandler;
			}
			_changed += value;
		}
		remove
		{
			_changed -= value;
			if (_changed == null)
			{
				HumanProvider.Changed -= ChangedHandler;
			}
		}
	}
	private event EmptyHandler _changed;

	public event EmptyHandler ArmorChanged
	{
		add
		{
			if (_armorChanged == null)
			{
				HumanProvider.ArmorChanged += ArmorChangedHandler;
			}
			_armorChanged += value;
		}
		remove
		{
			_armorChanged -= value;
			if (_armorChanged == null)
			{
				HumanProvider.ArmorChanged -= ArmorChangedHandler;
			}
		}
	}
	private event EmptyHandler _armorChanged;
	#endregion

	#region Constructor

	public ArmorHumanDataProvider(Data.ArmorData armorData, HumanDataProvider selectedProvider)
	{
		_selectedProvider = selectedProvider;
		ArmorData = armorData;
		UpdateProvider();
	}

	#endregion

	private HumanDataProvider _selectedProvider;
	private void UpdateProvider()
	{
		var newProvider = HumanDataProvider.GetSuitableForArmorData(null, ArmorData, _selectedProvider);

		if (HumanProvider == newProvider)
		{
			return;
		}

		if (HumanProvider != null && newProvider != null)
		{
			if (HumanProvider.HumanData == newProvider.HumanData)
			{
				return;
			}
		}

		if (HumanProvider != null)
		{
			HumanProvider.Changed -= ChangedHandler;
			HumanProvider.ArmorChanged -= ArmorChangedHandler;
		}

		HumanProvider = newProvider;

		if (HumanProvider != null)
		{
			if (_changed != null)
			{
				HumanProvider.Changed += ChangedHandler;
			}
			if (_armorChanged != null)
			{
				HumanProvider.ArmorChanged += ArmorChangedHandler;
			}

			bool newEquip = false;
			foreach (var eaData in HumanProvider.EquipArmors.List)
			{
				if (eaData.UniqueId == ArmorData.UniqueId)
				{
					ArmorData = eaData;
					newEquip = true;
					break;
				}
			}

			if (newEquip != IsEquipped && EquipChanged != null)
			{
				EquipChanged(newEquip);
			}
			IsEquipped = newEquip;

			if (!newEquip)
			{
				foreach (var iaData in CoreBase.Game.User.Armor)
				{
					var value = iaData.Value;
					if (value.UniqueId == ArmorData.UniqueId)
					{
						ArmorData = value;
						break;
					}
				}
			}
		}

		if (HumanChanged != null)
		{
			HumanChanged(HumanProvider);
		}
	}

	private void ChangedHandler()
	{
		UpdateProvider();

		if (_changed != null)
		{
			_changed();
		}
	}

	private void ArmorChangedHandler()
	{
		UpdateProvider();

		if (_armorChanged != null)
		{
			_armorChanged();
		}
	}
}
