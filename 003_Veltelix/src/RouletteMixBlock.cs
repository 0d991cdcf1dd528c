/*
 * Shows how many roulette chips the user has and reports mix clicks through MixClicked. It
 * subscribes to the user manager's roulette events in the constructor and detaches them in Clean,
 * and both events simply refresh Count.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class RouletteMixBlock : DynamicControl
{
    private readonly Property<int> _privateCountProperty = new Property<int>();

    public RouletteMixBlock() : base("Roulette/MixBlock")
    {
        // Subscribing in the constructor attaches the handlers as soon as the object exists, and
        // UpdateData sets Count at once.
        CoreBase.Game.UserManager.RouletteAward += RouletteAwardHandler;
        CoreBase.Game.UserManager.RouletteChanged += RouletteChangedHandler;
        UpdateData();
    }

    public event EmptyHandler MixClicked;

    public Property<int> CountProperty { get { return _privateCountProperty; } }

    public int Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    public void MixClick()
    {
		if (MixClicked != null)
		{
			MixClicked();
		}
    }

	public override void Clean()
	{
        CoreBase.Game.UserManager.RouletteAward -= RouletteAwardHandler;
        CoreBase.Game.UserManager.RouletteChanged -= RouletteChangedHandler;
		base.Clean();
	}

	private void RouletteAwardHandler()
	{
        CoreBase.Log("RouletteAward: " + string.Format("award: {0}, free {1}, setId {2}", CoreBase.Game.User.Roulette.AwardId, CoreBase.Game.User.Roulette.FreeTries, CoreBase.Game.User.Roulette.SetId));
		UpdateData();
	}

	private void RouletteChangedHandler()
	{
        CoreBase.Log("RouletteChanged: " + string.Format("award: {0}, free {1}, setId {2}", CoreBase.Game.User.Roulette.AwardId, CoreBase.Game.User.Roulette.FreeTries, CoreBase.Game.User.Roulette.SetId));
		UpdateData();
	}

	private void UpdateData()
	{
		var list = DataHelper.GetUserItems(ItemType.ItemPackRoulette);
		var count = 0;
        foreach (var item in list)
        {
            var dictionaryItem = CoreBase.Game.Dictionary.Items[item.Id];
            // Each item adds its count times its dictionary Value, cast to int; three packs of
            // value 2 add 6.
            count += (int) (item.Count*dictionaryItem.Value);
        }
        Count = count;
	}
}
