using DictionaryInfo;

/// <summary>
/// Armour slot for an enemy's advisor. Being a subclass, it makes isErrorSlot false, so its locked
/// and empty slots have no effect.
/// </summary>
public class EnemyCounselorArmorSlotContext : CounselorArmorSlotContext
{
	/// <summary>
	/// Protected constructor, so only further subclasses can create it.
	/// </summary>
	protected EnemyCounselorArmorSlotContext(Counselor counselor, int slotId) : base(counselor, slotId)
	{
	}
}
