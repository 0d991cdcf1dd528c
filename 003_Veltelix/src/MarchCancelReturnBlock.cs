/*
 * Offers to end a collecting or tribute-returning march and bring its troops home, and it is
 * visible only for those two directions. CreateControls sets visibility and the fixed texts.
 * MarchChanged rechecks visibility, and each visibility change asks the parent panel to update, so
 * the dialog's layout accounts for the block appearing or disappearing.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class MarchCancelReturnBlock : MarchControl
{
    public MarchCancelReturnBlock(Data.MarchBaseData march) : base(march, "MarchCancel/ReturnBlock")
    {
    }

    /// <summary>
    /// Sends the return request and closes the dialog right away, without waiting for a server
    /// reply as the cancel block does.
    /// </summary>
    public virtual void Click()
    {
        CoreBase.Server.March.Return(Data.CityId, MarchBase.TimerKey);
        PanelManager.Back();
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

	private readonly EZData.Property<string> _privateButtonLabelProperty = new EZData.Property<string>();

	public EZData.Property<string> ButtonLabelProperty { get { return this._privateButtonLabelProperty; } }

	/// <summary>
	/// Gets or sets ButtonLabelProperty value.
	/// </summary>
	public string ButtonLabel
	{
		get
		{
			return this.ButtonLabelProperty.GetValue();
		}
		set
		{
			this.ButtonLabelProperty.SetValue(value);
		}
	}

	#endregion

	protected override void CreateControls()
	{
		base.CreateControls();

		UpdateData();

		ActionDescription = Language.Message.AbortCollectingResourcesAndReturnTroopToCity;

		ButtonLabel = Language.Common.Return;
	}

	protected override void MarchChanged(UpdateTypes type, int cityId, string key)
    {
		UpdateData();
	}

	private void UpdateData()
	{
		if(Data == null)
			return;

        // For example, an Attack march makes this false, so this block hides while the cancel
        // block shows.
        Visible = MarchBase.Direction == MarchDirection.ReturnTribute ||  MarchBase.Direction == MarchDirection.Collect;
	}

    protected override void VisibleChanged()
    {
        base.VisibleChanged();
        // Called after the base handler so the panel sees the new visibility.
        ParentPanel.Update();
    }
}
