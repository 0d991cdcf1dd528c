/// <summary>
/// Texts of the dialogs that can show before the language file is loaded: maintenance, update and
/// connection error.
/// </summary>
public static class LanguageDefaults
{
	/// <summary>
	/// Each group is one static instance made when the class is first used, and its fields are
	/// readonly, so these texts stay fixed for the whole run.
	/// </summary>
	public static readonly CommonTexts Common = new CommonTexts();
	public static readonly GameMaintenanceTexts GameMaintenance = new GameMaintenanceTexts();
	public static readonly MaintenanceTexts Maintenance = new MaintenanceTexts();
	public static readonly UpdateTexts Update = new UpdateTexts();

	public class CommonTexts
	{
		public readonly string ContactSupport = "Contact support";
		public readonly string Restart = "Restart";
		/// <summary>
		/// Unit suffixes for hours and minutes in timers.
		/// </summary>
		public readonly string TimerHour = "h";
		public readonly string TimerMinute = "min";
	}

	public class GameMaintenanceTexts
	{
		public readonly string ReasonGameMaintenance_Text = "The game is under maintenance. Please come back later.";
	}

	public class MaintenanceTexts
	{
		public readonly string Caption = "Maintenance";
	}

	public class UpdateTexts
	{
		/// <summary>
		/// The caption and the button text are separate fields holding the same word, so either can
		/// change without the other.
		/// </summary>
		public readonly string Caption = "Update";
		public readonly string CommonText = "A new version of the game is available.";
		public readonly string AdditionalTextWhenUpdateIsRequired = "Update the game to go on playing.";
		public readonly string AdditionalTextWhenUpdateNotRequired = "Do you want to update now?";
		public readonly string Update = "Update";
		public readonly string Yes = "Yes";
		public readonly string No = "No";
	}
}
