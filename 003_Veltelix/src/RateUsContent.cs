/// <summary>
/// Where a rating of one to five stars leads, from main.json's "rate" section: the store page for
/// the good ones, a support page for the others. An empty address leads nowhere.
/// </summary>
public static class RateUsContent
{
	public static string OneStarUrl;
	public static string TwoStarUrl;
	public static string ThreeStarUrl;
	public static string FourStarUrl;
	public static string FiveStarUrl;

	public static string GetUrl(int stars)
	{
		switch (stars)
		{
			case 1: return OneStarUrl;
			case 2: return TwoStarUrl;
			case 3: return ThreeStarUrl;
			case 4: return FourStarUrl;
			case 5: return FiveStarUrl;
			default: return null;
		}
	}
}
