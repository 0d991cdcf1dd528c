/// <summary>
/// The jewel, rune or stone being made in the workshop (Data "stoneProvider").
/// </summary>
public class JewelryCraftSpeedupBlock : QueueSpeedupBlock
{
	protected override Data.TimerData GetQueueData()
	{
		var provider = Data.Get<StoneProvider>("stoneProvider");
		return provider != null ? provider.GetStoneCraftQueueData(Data.QueueKey) : null;
	}
}
