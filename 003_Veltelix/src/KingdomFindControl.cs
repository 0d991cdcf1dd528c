/*
 * Runs a dialog where the player types a kingdom number and moves the kingdom view to it.
 * CreateControls works out the upper bound from the kingdom count and seeds the input with "0". It
 * also hooks the text and keyboard events, which Clean unhooks. Each edit goes through TextChange,
 * which hides the warning and rewrites the text as a whole number between 0 and that bound.
 * GoClick then checks that the number is an existing kingdom id before moving the view and closing
 * all panels.
 */
using EZData;
using UnityEngine;

[MixInformation("Kingdoms/KingdomFind")]
public class KingdomFindControl : DialogControl
{
	public Property<string> InfoProperty { get { return _privateInfoProperty; } }
	private readonly Property<string> _privateInfoProperty = new Property<string>();
	public string Info
	{
		get { return InfoProperty.GetValue(); }
		set { InfoProperty.SetValue(value); }
	}

	public Property<string> InputTextProperty { get { return _privateInputTextProperty; } }
	private readonly Property<string> _privateInputTextProperty = new Property<string>();
	public string InputText
	{
		get { return InputTextProperty.GetValue(); }
		set { InputTextProperty.SetValue(value); }
	}

	public Property<bool> WarningVisibleProperty { get { return _privateWarningVisibleProperty; } }
	private readonly Property<bool> _privateWarningVisibleProperty = new Property<bool>();
	public bool WarningVisible
	{
		get { return WarningVisibleProperty.GetValue(); }
		set { WarningVisibleProperty.SetValue(value); }
	}

	public Property<string> WarningCaptionProperty { get { return _privateWarningCaptionProperty; } }
	private readonly Property<string> _privateWarningCaptionProperty = new Property<string>();
	public string WarningCaption
	{
		get { return WarningCaptionProperty.GetValue(); }
		set { WarningCaptionProperty.SetValue(value); }
	}

	public Property<bool> SelectionFrameVisibleProperty { get { return _privateSelectionFrameVisibleProperty; } }
	private readonly Property<bool> _privateSelectionFrameVisibleProperty = new Property<bool>();
	public bool SelectionFrameVisible
	{
		get { return SelectionFrameVisibleProperty.GetValue(); }
		set { SelectionFrameVisibleProperty.SetValue(value); }
	}

	public KingdomFindControl() : base("Kingdoms/KingdomFind") {}

	public void ClearClick()
	{
		InputText = string.Empty;
	}

	/// <summary>
	/// Upper bound for typed numbers, set in CreateControls; TextChange is only subscribed there,
	/// so it never reads the field before it is set.
	/// </summary>
	private int _maxKingdoms;

	protected override void CreateControls()
	{
		base.CreateControls();

		// The throne kingdom is left out of the bound: with 180 kingdoms including it, the bound
		// becomes 179.
		var hiddenKingdomsCount = 0;
		if (CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(DataHelper.ThroneKingdomId))
		{
			hiddenKingdomsCount++;
		}

        _maxKingdoms = CoreBase.Game.KingdomManager.KingdomsById.Count - hiddenKingdomsCount;
		Info = string.Format(Language.Kingdom_Dialog.EnterNumberOfKingdomFrom1UpTo175, _maxKingdoms);

		InputText = "0";

		InputTextProperty.OnChange += TextChange;
		WarningVisible = false;
		KeyboardWrapper.Instance.VisibleChanged += InstanceOnVisibleChanged;
	}

	public override void Clean()
	{
		KeyboardWrapper.Instance.VisibleChanged -= InstanceOnVisibleChanged;
		InputTextProperty.OnChange -= TextChange;
		base.Clean();
	}

	private void InstanceOnVisibleChanged(bool b)
	{
		SelectionFrameVisible = b;
	}

	private void TextChange()
	{
		// A changed number is not yet the wrong one: the warning waits for the next Go.
		WarningVisible = false;
		var textBuff = InputText;
		if (string.IsNullOrEmpty(textBuff))
		{
			return;
		}

		int numberBuff;
		// The result of TryParse is ignored, so text that does not parse leaves 0. With a bound of
		// 179, "250" is rewritten as "179" and "-5" as "0". An empty box returns above and is left
		// empty.
		int.TryParse(textBuff, out numberBuff);
		numberBuff = Helper.Clamp(numberBuff, 0, _maxKingdoms);

		InputText = numberBuff.ToString();
	}

	public void GoClick()
	{
		if (string.IsNullOrEmpty(InputText))
		{
			ShowWarning(string.Format(Language.Kingdom_Dialog.EnterNumberOfKingdomFrom1UpTo175, _maxKingdoms));
			return;
		}

		int number;
		// A number inside the clamped range can still be absent from the dictionary, so the id is
		// looked up again here.
		if (!int.TryParse(InputText, out number) || !CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(number))
		{
			ShowWarning(Language.Kingdom_Dialog.YouEnteredWrongKingdomNumber);
			return;
		}

		KingdomsView.Instance.LookAtKingdom(number);
		PanelManager.CloseAll();
	}

	protected virtual void ShowWarning(string msg)
	{
		WarningCaption = msg;
		WarningVisible = true;
	}

	public void CancelClick()
	{
		PanelManager.Back();
	}
}
