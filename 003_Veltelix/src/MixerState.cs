/// <summary>
/// The states of the flat roulette mixer: idle, mixing the cards, waiting for them to settle,
/// waiting for a card to be chosen, and showing the award.
/// </summary>
public enum MixerState
{
	Idle,
	Mixing,
	MixingEnd,
	WaitClick,
	LookAward,
}
