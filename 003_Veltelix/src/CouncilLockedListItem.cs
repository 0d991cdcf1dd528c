/*
 * Entry for a counselor the city has not hired. Its quality is the dictionary start quality.
 * RefreshPriceInfo sets CanHire or CannotHire from the obtain info and, when an item price exists,
 * shows collected versus required progress. In CanHire, both clicks send AddCounselor paid by
 * item. In CannotHire, the row opens the info panel and the button opens the obtain-info dialog;
 * any other state does nothing.
 */
using Braredex.Vikings.Server.API.Counselor;

public class CouncilLockedListItem : CouncilBaseListItem
{
    public CouncilLockedListItem(int counselorId) : base(counselorId, "BuildingsPanel/Council/CouncilListItem") { }

    protected override void ClickHandler()
    {
        switch (State)
        {
            case CouncilItemState.CannotHire:
                PanelManager.OpenCounselorInfoPanel(_counselor.Id);
                break;
            case CouncilItemState.CanHire:
                CoreBase.Server.Counselor.AddCounselor(CoreBase.Game.User.CurrentCityId, _counselor.Id, Braredex.Vikings.Server.API.Dictionary.ObtainType.Item);
                break;
        }
    }

    protected override void ButtonClickHandler()
    {
        switch (State)
        {
            case CouncilItemState.CannotHire:
                PanelManager.OpenCounselorObtainInfoDialog(_counselor.Id);
                break;
            case CouncilItemState.CanHire:
                CoreBase.Server.Counselor.AddCounselor(CoreBase.Game.User.CurrentCityId, _counselor.Id, Braredex.Vikings.Server.API.Dictionary.ObtainType.Item);
                break;
        }
    }

    protected override CounselorQuality GetQuality()
    {
        return _counselor.StartQuality;
    }

    protected override void RefreshPriceInfo()
    {
        // The base call sets the marker before the state and slider are computed here.
        base.RefreshPriceInfo();

        // The hire state is derived only when a price item is set; otherwise the item is always
        // CannotHire.
        if(_counselorObtainInfo.PriceItemId > 0)
        {
            State = _counselorObtainInfo.CanObtain ? CouncilItemState.CanHire : CouncilItemState.CannotHire;

            // The float cast keeps the fraction. For example, 3 of 10 gives 0.3 and the text
            // "3/10", where integer division would give 0.
            Slider.SliderValue = (float)_counselorObtainInfo.ObtainedCount / _counselorObtainInfo.CountToObtain;
            SliderText = string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(_counselorObtainInfo.ObtainedCount), _counselorObtainInfo.CountToObtain);
        }
        else
        {
            State = CouncilItemState.CannotHire;
            Slider.SliderValue = 0;
            SliderText = "not ItemPrice";
        }
    }
}
