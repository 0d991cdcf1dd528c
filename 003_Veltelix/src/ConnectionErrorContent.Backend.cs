/*
 * Fills the connection-error view model from the control's Data entries and raises SupportClicked
 * or RestartClicked when the prefab's buttons call SupportClick or RestartClick. CreateControls
 * uses localized strings when Language.Message exists and falls back to LanguageDefaults when it
 * is null.
 */
using System;
using UnityEngine;

/// <summary>
/// Backend of connection error prefab. Provides code that works with data model
/// </summary>
public partial class ConnectionErrorContent : DynamicControl
{
	public event EmptyHandler SupportClicked;
	public event EmptyHandler RestartClicked;

	#region Class events handling

	/// <summary>
	/// Raises SupportClicked only when a handler is attached; with no subscribers the click does
	/// nothing.
	/// </summary>
	public virtual void SupportClick()
	{
		if (SupportClicked != null)
			SupportClicked();
	}

	public virtual void RestartClick()
	{
		if (RestartClicked != null)
			RestartClicked();
	}

	#endregion

	public ConnectionErrorContent(string prefabName = @"ErrorDialog/ConnectionErrorControl") : base(prefabName)
	{
		
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		ErrorDescriptionText = Data.Get<string>("text");
		var errorCode = Data.Get<string>("errorCode");
		var errorMessage = Data.Get<string>("additionalMessage");

		// A null or empty errorCode hides the code line; any non-empty code shows it.
		ErrorCodeVisible = !string.IsNullOrEmpty(errorCode);
		// Line breaks are flattened to spaces so the message stays on one line, e.g.
		// "Timeout\nRetry" becomes "Timeout Retry"; a null message is left null and therefore
		// hidden.
		if (errorMessage != null)
			errorMessage = errorMessage.Replace('\n', ' ');
		ErrorMessageVisible = !string.IsNullOrEmpty(errorMessage);
		// The code label is placed at y -47 when the message line is shown and at y -75 when it is
		// hidden.
		PositionCode = ErrorMessageVisible ? new Vector3(0f, -47f) : new Vector3(0f, -75f);

		if (Language.Message != null)
		{
			if (!string.IsNullOrEmpty(errorCode))
			{
				// Formatted only when a code exists; with no code ErrorCodeText is not assigned in
				// this branch.
				ErrorCodeText = string.Format(Language.Message.CodeOfError, errorCode);
			}
			SupportCaption = Language.Common.Support;
			ErrorMessageText = errorMessage;

			var buttonText = Data.Get<string>("buttonText");
			// A non-empty "buttonText" replaces the localized Restart caption.
			RestartCaption = !string.IsNullOrEmpty(buttonText) ? buttonText : Language.Common.Restart;
		}
		else
		{
			// Without localization the raw code is shown, with no format string around it.
			ErrorCodeText = errorCode;
			SupportCaption = LanguageDefaults.Common.ContactSupport;
			ErrorMessageText = errorMessage;
			var buttonText = Data.Get<string>("buttonText");
			RestartCaption = !string.IsNullOrEmpty(buttonText) ? buttonText : LanguageDefaults.Common.Restart;
		}
	}
}
