/*
 * One row of the armor bonus table. The constructor looks up the localized bonus name using the
 * character type's numeric value as an index. It then formats the value in one of three ways,
 * chosen by the type.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class ThroneEmperorArmorInformationBonus : DynamicControl
{
	private readonly Property<string> _privateBonusValueProperty = new Property<string>();

	private readonly Property<string> _privateBonusNameProperty = new Property<string>();

	public Property<string> BonusValueProperty => _privateBonusValueProperty;

	public string BonusValue
	{
		get
		{
			return BonusValueProperty.GetValue();
		}
		set
		{
			BonusValueProperty.SetValue(value);
		}
	}

	public Property<string> BonusNameProperty => _privateBonusNameProperty;

	public string BonusName
	{
		get
		{
			return BonusNameProperty.GetValue();
		}
		set
		{
			BonusNameProperty.SetValue(value);
		}
	}

	public ThroneEmperorArmorInformationBonus(CharacterType bonus, float value)
		: base("WorldThrone/Presents/ArmorInfo/ThroneEmperorArmorInformationBonus")
	{
		BonusName = (string)Language.Forge_Dialog.BonusesOfMaterialsForCraft[(int)bonus];
		// The sign comes from whether the type counts as positive, not from the value: a value of
		// 5 for a non-positive type still gets a leading "-".
		string positive = (DataHelper.IsPositiveCharacterValue(bonus) ? "+" : "-");
		switch (bonus)
		{
		case CharacterType.SummaryDragonSpeed:
			// Dragon speed is formatted like the default branch but passes false as the
			// formatter's last argument.
			BonusValue = positive + Helper.FormatNumberWithSeparator(value, ",", false);
			break;
		case CharacterType.ArcanaDiscipline:
		case CharacterType.ArcanaTimer:
			// Both arcana types show the value as a duration in seconds and get no sign prefix.
			BonusValue = Helper.SecondsToStringWithoutEmptyValues(value, " ");
			break;
		default:
			BonusValue = positive + Helper.FormatNumberWithSeparator(value, ",", true);
			break;
		}
	}
}
