/*
 * Top block of the cancel dialog. It states what the march is doing and asks whether to bring the
 * warriors back, while the timing logic comes from MarchInfoBase through UpdateTime and the
 * UpdateDescription override. On a march change it closes the whole dialog when the march is
 * removed, or when it is updated into Deposit or Return. In all other cases it refreshes its data.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class MarchCancelStatusBlock : MarchInfoBase
{
    public MarchCancelStatusBlock(Data.MarchBaseData march) : base(march, "MarchCancel/StatusBlock")
    {
    }

	#region Bindable properties

	private readonly EZData.Property<string> _privateActionDescriptionProperty = new EZData.Property<string>();

	public EZData.Property<string> ActionDescriptionProperty { get { return this._privateActionDescriptionProperty; } }

	/// <summary>
	/// Gets or sets ActionDescriptionProperty value.
	/// </summary>
	public string ActionDescription
	{
		get
		{
			return this.ActionDescriptionProperty.GetValue();
		}
		set
		{
			this.ActionDescriptionProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<string> _privateQuestionDescriptionProperty = new EZData.Property<string>();

	public EZData.Property<string> QuestionDescriptionProperty { get { return this._privateQuestionDescriptionProperty; } }

	/// <summary>
	/// Gets or sets QuestionDescriptionProperty value.
	/// </summary>
	public string QuestionDescription
	{
		get
		{
			return this.QuestionDescriptionProperty.GetValue();
		}
		set
		{
			this.QuestionDescriptionProperty.SetValue(value);
		}
	}

	#endregion

	protected override void CreateControls()
	{
		base.CreateControls();

		UpdateTime();
		UpdateData();
	}

	protected override void MarchChanged(UpdateTypes type, int cityId, string key)
	{
		// For example, an Attack march updated to Return closes the panel and returns before
		// UpdateData, so a dialog that is closing is not refreshed. Any Remove event closes it
		// whatever the direction.
		if(type == UpdateTypes.Remove || 
		   (type == UpdateTypes.Update && (MarchBase.Direction == MarchDirection.Deposit || MarchBase.Direction == MarchDirection.Return))
		  )
		{
			PanelManager.Back();
			return;
		}

		UpdateData();
	}

	protected override void UpdateDescription()
	{
		// Attack and Deposit share one text, and Collect and ReturnTribute share another. Any
		// other direction leaves ActionDescription unchanged, but the question is set in every
		// case.
		switch (MarchBase.Direction)
		{
			case MarchDirection.Attack:
				ActionDescription = Language.CommandCenter_Dialog.TroopWillReachTargetOfMarchWhithin;
				break;
			case MarchDirection.Collect:
			case MarchDirection.ReturnTribute:
				ActionDescription = Language.Message.TillEndOfCollectingResourcesLeft;
				break;
			case MarchDirection.Deposit:
				ActionDescription = Language.CommandCenter_Dialog.TroopWillReachTargetOfMarchWhithin;
				break;
		}

		QuestionDescription = Language.CommandCenter_Dialog.YouSureYouWantToReturnWarriorsBackToCity;
	}
}
