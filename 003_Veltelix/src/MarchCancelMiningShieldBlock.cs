/*
 * Shows how long a CollectShield boost has left on a march returning tribute. UpdateView runs on
 * each control update and on every frame. It keeps the time text counting down and hides the block
 * as soon as the direction or the boost no longer match.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class MarchCancelMiningShieldBlock : MarchControl
{
    public MarchCancelMiningShieldBlock(Data.MarchBaseData marchBase) : base(marchBase, "MarchCancel/MarchCancelMiningShieldBlock")
    {
    }

	#region Bindable properties

	private readonly EZData.Property<string> _privateTimeProperty = new EZData.Property<string>();

	public EZData.Property<string> TimeProperty { get { return this._privateTimeProperty; } }

	/// <summary>
	/// Gets or sets TimeProperty value.
	/// </summary>
	public string Time
	{
		get
		{
			return this.TimeProperty.GetValue();
		}
		set
		{
			this.TimeProperty.SetValue(value);
		}
	}

	#endregion

	protected override void UpdateControls()
    {
        base.UpdateControls();
		
		UpdateView();
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
		UpdateView();
    }

    private void UpdateView()
    {
        if (March == null)
        {
            return;
        }

        Visible = March.Direction == MarchDirection.ReturnTribute &&
                  Helper.HasBoost(March.Boosts, BoostType.CollectShield);

        if (Visible)
        {
            // The boost is read only after HasBoost has confirmed it through Visible, so the
            // indexer is never reached for a missing boost.
            var time = March.Boosts[BoostType.CollectShield].RemainingTime;
            Time = Helper.SecondsToString(time, " ");
        }
    }
}
