/*
 * Hosts one counselor's skill tree and rebuilds it on full updates. CreateControls reads the
 * counselor data from Data under "counselorData" and builds the tree content. It then listens for
 * CounselorChanged. RebuildContent cleans the previous content and creates a new one from a prefab
 * chosen by counselor id. Skill clicks open the hero skill details panel for the current city.
 */
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;

public class CounselorSkillsTab : DynamicControl
{
    protected int _counselorId;
    protected DictionaryInfo.Counselor _counselor;
    protected Data.CounselorData _counselorData;
    protected CounselorSkillTreeContent _skillTreeContent;

    /// <summary>
    /// Passed to each new tree content at rebuild, so it must be set before CreateControls to reach
    /// the first content.
    /// </summary>
    public TabButton TabButton;
    /// <summary>
    /// Maps a counselor id to another prefab id. This class adds no entries, so as shown the prefab
    /// suffix is always the counselor's own id.
    /// </summary>
    private Dictionary<int, int> _counselorSkillTreeOverrides = new Dictionary<int, int>();

    public CounselorSkillsTab(int counselorId) : base ("EmptyControlWithBackground")
    {
        _counselorId = counselorId;
        _counselor = CoreBase.Game.Dictionary.Counselors[_counselorId];
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        AddTopBorder();

        _counselorData = Data.Get<Data.CounselorData>("counselorData");

        RebuildContent();

        CoreBase.Game.CounselorManager.CounselorChanged += CounselorChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CounselorManager.CounselorChanged -= CounselorChangedHandler;
    }

    /// <summary>
    /// The old content is unsubscribed and cleaned before its replacement is created, so its clicks
    /// stop reaching this tab.
    /// </summary>
    private void RebuildContent()
    {
        if (_skillTreeContent != null)
        {
            _skillTreeContent.Clicked -= ClickedHandler;
            _skillTreeContent.Clean();
        }

        int bgDictionaryId = _counselor.Id;
        if(_counselorSkillTreeOverrides.ContainsKey(_counselor.Id))
        {
            bgDictionaryId = _counselorSkillTreeOverrides[_counselor.Id];
        }

        // Example: counselor 7 with no override gives
        // "Counselor/SkillsTree/CounselorSkillsTree_7".
        string bgPrefabName = "Counselor/SkillsTree/CounselorSkillsTree_" + bgDictionaryId;


        _skillTreeContent = IoCSetup.Resolve<CounselorSkillTreeContent>(bgPrefabName, _counselor, _counselorData);
        _skillTreeContent.Clicked += ClickedHandler;
        _skillTreeContent.TreeTabButton = TabButton;

        AddChild<CounselorSkillTreeContent>(_skillTreeContent);

        Update();
    }

    private void ClickedHandler(int skillId, HumanDataProvider humanData)
    {
        // Non-positive skill ids are ignored.
        if (skillId <= 0)
        {
            return;
        }

        var pd = new PanelData()
        {
            CityId = CoreBase.Game.User.CurrentCityId,
            SkillId = skillId
        };
        pd.HumanProvider = humanData;


        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillDetailsPanel>(), pd);
    }

    private void CounselorChangedHandler(UpdateTypes type, Data.CounselorData data)
    {
        if (data.Id != _counselorId)
        {
            return;
        }

        _counselorData = data;
        // Only Full updates rebuild. Other update types just replace the cached data, and the
        // existing content keeps the data it was constructed with.
        if (type == UpdateTypes.Full)
        {
            RebuildContent();
        }
    }

    /// <summary>
    /// Empty hook that subclasses can override to add a top spacer.
    /// </summary>
    protected virtual void AddTopBorder()
    {
    }
}
