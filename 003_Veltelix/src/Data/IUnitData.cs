using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
	/// <summary>
	/// Units of one kind (UnitData in a city, BattleUnitData in a report); DataHelper picks their
	/// icon and skin from the dictionary unit.
	/// </summary>
	public interface IUnitData
	{
		UnitId Id { get; }

		DictionaryInfo.Unit Unit { get; }
	}
}
