using DictionaryInfo;

/// <summary>
/// Armour slot for an enemy's advisor. Being a subclass, it makes isErrorSlot false, so its locked
/// and empty slots have no effect.
/// </summary>
public class EnemyCounselorArmorSlotContext : CounselorArmorSlotContext
{
	/// <summary>
	/// Protected constructor; IoCSetup.Resolve builds it all the same (the container takes protected
	/// constructors), as the enemy player's counselor tab does for each slot.
	/// </summary>
	protected EnemyCounselorArmorSlotContext(Counselor counselor, int slotId) : base(counselor, slotId)
	{
	}
}
