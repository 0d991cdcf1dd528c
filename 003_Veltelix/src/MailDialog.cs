/*
 * Base for mail detail views. It reads the current mail from the "mail" key that MailContent sets,
 * saves the panel caption on creation and restores it on Clean. It exposes previous, next and
 * remove events that subclasses raise through the protected Fire methods.
 */
using EZData;

[MixInformation("EmptyControl")]
public class MailDialog : DynamicControl
{
	protected Data.MailData MailData
	{
		get
		{
			// Returns null when there is no panel data; the setter has no such check.
			return Data == null ? null : Data.Get<Data.MailData>("mail");
		}
		set
		{
			Data.Set("mail", value);
		}
	}
	
	public event EmptyHandler PrevClicked;
	public event EmptyHandler NextClicked;
	public event EmptyHandler RemoveClicked;

	private string _prevCaption;

	protected MailDialog(string brefabName = "EmptyControl") : base(brefabName) {}

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;
		_prevCaption = PanelCaption;
	}

	public override void Clean()
	{
		PanelCaption = _prevCaption;
		base.Clean();
	}

	public virtual void UpdateMail()
	{
		PanelCaption = DataHelper.GetUserName(MailData.User);
	}

	public virtual void UpdateNavigation(Data.MailData prev, Data.MailData next) {}

	protected void FirePrevClicked()
	{
		if (PrevClicked != null)
		{
			PrevClicked.Invoke();
		}
	}

	protected void FireNextClicked()
	{
		if (NextClicked != null)
		{
			NextClicked.Invoke();
		}
	}

	protected void FireRemoveClicked()
	{
		if (RemoveClicked != null)
		{
			RemoveClicked.Invoke();
		}
	}
}
