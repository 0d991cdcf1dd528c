/// <summary>
/// Hosts one content block at a time inside the jewelry combination info control and swaps it
/// whenever SetState is called. SetState records the new state, cleans the previous block and
/// refreshes the layout. It then builds the block that matches the state and adds it as a child.
/// The optional PanelData is passed to every block except the max-class error block.
/// </summary>
public class JewelryCombinationInfoBlock : DynamicControl
{
    private DynamicControl _currentStateContent;

    public enum InfoState
    {
        BuildingLevelError,
        ResearchLevelError,
        MaxStoneError,
        NotEnoughtStoneError,
        ReadyToCombine,
        CombineInfoBlock,
        Result
    }

    public InfoState CurrentState;

    public JewelryCombinationInfoBlock()
        : base("BuildingsPanel/Jewelry/Combination/InfoControl/CombinationInfoControl")
    {
    }

    public virtual void SetState(InfoState state, PanelData data = null)
    {
        CurrentState = state;
        // The old block is cleaned and the layout refreshed before the new one is built, so two
        // blocks never sit in the control together.
        if (_currentStateContent != null)
        {
            _currentStateContent.Clean();
            _currentStateContent = null;
            Update();
        }
        switch (state)
        {
            case InfoState.CombineInfoBlock:
                _currentStateContent = new CombineInfoBlock(data);
                break;
            case InfoState.BuildingLevelError:
                _currentStateContent = IoCSetup.Resolve<LevelErrorBlock>(data);
                break;
            case InfoState.ResearchLevelError:
                _currentStateContent = IoCSetup.Resolve<ResearchLevelErrorBlock>(data);
                break;
            case InfoState.MaxStoneError:
                _currentStateContent = IoCSetup.Resolve<MaxJewelClassErrorBlock>();
                break;
            case InfoState.NotEnoughtStoneError:
                _currentStateContent = IoCSetup.Resolve<NotEnoughtJewelsErrorBlock>(data);
                break;
            case InfoState.ReadyToCombine:
                _currentStateContent = IoCSetup.Resolve<ReadyToCombineBlock>(data);
                break;
            case InfoState.Result:
                _currentStateContent = IoCSetup.Resolve<CombineResultBlock>(data);
                break;
            // A value outside the enum leaves the control empty, while CurrentState still holds
            // that value.
            default:
                return;
        }
        AddChild(_currentStateContent);
    }
}
