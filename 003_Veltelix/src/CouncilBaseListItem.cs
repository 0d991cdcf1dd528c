/*
 * Abstract base for counselor entries in the council list. The constructor resolves the dictionary
 * counselor by id. CreateControls reads that counselor's obtain info from CounselorManager,
 * subscribes to obtain-info changes, and fills level, quality fields, the price marker, name and
 * icon. Subclasses decide quality and what the row click and the button click do; Click and
 * ButtonClick play a sound first and then delegate. Clean removes the subscription, so each
 * created item must be cleaned to detach its handler from the manager.
 */
using EZData;
using Braredex.Vikings.Server.API.Counselor;
using UnityEngine;

public abstract class CouncilBaseListItem : DynamicControl
{
    /// <summary>
    /// Stored through StateProperty as its int value and cast back on read.
    /// </summary>
    public enum CouncilItemState
    {
        Undefined,
        Active,
        Hired,
        CannotHire,
        CanHire
    }

    protected DictionaryInfo.Counselor _counselor;
    /// <summary>
    /// Assigned in CreateControls before RefreshPriceInfo first reads it; the change handler reads
    /// the same stored object again later.
    /// </summary>
    protected CounselorManager.CounselorObtainInfo _counselorObtainInfo;

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<int> _privateLevelProperty = new Property<int>();
    private readonly Property<string> _privateQualityNameProperty = new Property<string>();
    private readonly Property<string> _privateQualityColorProperty = new Property<string>();
    private readonly Property<int> _privateQualityProperty = new Property<int>();
    private readonly Property<int> _privateStateProperty = new Property<int>();
    private readonly SliderContext _privateSliderContext = new SliderContext();
    private readonly Property<string> _privateSliderTextProperty = new Property<string>();
    private readonly Property<bool> _privateIsMarkerVisibleProperty = new Property<bool>();
    private readonly Property<GameObject> _privateTutorialHireButtonGameObjectProperty = new Property<GameObject>();
    private readonly Property<GameObject> _privateTutorialActivateButtonGameObjectProperty = new Property<GameObject>();

    public CouncilBaseListItem(int counselorId, string prefabName) : base(prefabName)
    {
        // The counselor id must be a key in the dictionary's Counselors table.
        _counselor = CoreBase.Game.Dictionary.Counselors[counselorId];
    }

    public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
    public Texture2D Image
    { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }

    public Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name
    { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

    public Property<int> LevelProperty { get { return _privateLevelProperty; } }
    public int Level
    { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }

    public Property<string> QualityNameProperty { get { return _privateQualityNameProperty; } }
    public string QualityName
    { get { return QualityNameProperty.GetValue(); } set { QualityNameProperty.SetValue(value); } }

    public Property<string> QualityColorProperty { get { return _privateQualityColorProperty; } }
    public string QualityColor
    { get { return QualityColorProperty.GetValue(); } set { QualityColorProperty.SetValue(value); } }

    public Property<int> QualityProperty { get { return _privateQualityProperty; } }
    public int Quality
    { get { return QualityProperty.GetValue(); } set { QualityProperty.SetValue(value); } }

    public Property<int> StateProperty { get { return _privateStateProperty; } }
    /// <summary>
    /// StateProperty is Property&lt;int&gt;, so bindings see the numeric enum value, for example 1
    /// for Active.
    /// </summary>
    public CouncilItemState State
    { get { return (CouncilItemState)StateProperty.GetValue(); } set { StateProperty.SetValue((int)value); } }

    public SliderContext Slider { get { return _privateSliderContext; } }

    public Property<string> SliderTextProperty { get { return _privateSliderTextProperty; } }
    public string SliderText
    { get { return SliderTextProperty.GetValue(); } set { SliderTextProperty.SetValue(value); } }

    public Property<bool> IsMarkerVisibleProperty { get { return _privateIsMarkerVisibleProperty; } }
    public bool IsMarkerVisible
    { get { return IsMarkerVisibleProperty.GetValue(); } set { IsMarkerVisibleProperty.SetValue(value); } }

    public Property<GameObject> TutorialHireButtonGameObjectProperty { get { return _privateTutorialHireButtonGameObjectProperty; } }
    public GameObject TutorialHireButtonGameObject
    { get { return TutorialHireButtonGameObjectProperty.GetValue(); } set { TutorialHireButtonGameObjectProperty.SetValue(value); } }


    public Property<GameObject> TutorialActivateButtonGameObjectProperty { get { return _privateTutorialActivateButtonGameObjectProperty; } }
    public GameObject TutorialActivateButtonGameObject
    { get { return TutorialActivateButtonGameObjectProperty.GetValue(); } set { TutorialActivateButtonGameObjectProperty.SetValue(value); } }


    public void Click()
    {
        SoundManager.Instance.PlaySoundByName("click_base", false);
        ClickHandler();
    }

    public void ButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", false);
        ButtonClickHandler();
    }

    protected abstract void ClickHandler();

    protected abstract void ButtonClickHandler();

    protected override void CreateControls()
    {
        base.CreateControls();

        // Must come before RefreshPriceInfo below and in subclasses, since they read CanObtain,
        // PriceItemId and counts from this object.
        _counselorObtainInfo = CoreBase.Game.CounselorManager.CounselorsObtainInfo[_counselor.Id];
        CoreBase.Game.CounselorManager.CounselorsObtainInfoChanged += CounselorsObtainInfoChangedHandler;

        // A default level; CouncilObtainedListItem overwrites it with the counselor's real level
        // after this call.
        Level = 1;
        // RefreshQuality calls the abstract GetQuality, so subclass data it depends on has to be
        // set in the constructor, not in CreateControls.
        RefreshQuality();
        RefreshPriceInfo();

        Name = _counselor.Name;
        SetImage(ImageProperty, _counselor.Icon);
    }

    public override void Clean()
    {
        base.Clean();

        // Detaches the handler added in CreateControls; without it the manager would keep calling
        // into a cleaned item.
        CoreBase.Game.CounselorManager.CounselorsObtainInfoChanged -= CounselorsObtainInfoChangedHandler;
    }

    /// <summary>
    /// Writes the quality as an int plus its localized name and color, all taken from the
    /// subclass's GetQuality.
    /// </summary>
    protected virtual void RefreshQuality()
    {
        CounselorQuality quality = GetQuality();

        Quality = (int)quality;
        QualityName = LanguageHelper.GetCounselorQualityName(quality);
        QualityColor = DataHelper.GetCounselorQualityColor(quality);
    }

    protected virtual void RefreshPriceInfo()
    {
        // The marker is shown exactly when the obtain info reports that the counselor can be
        // obtained.
        IsMarkerVisible = _counselorObtainInfo.CanObtain;
    }

    protected abstract CounselorQuality GetQuality();

    /// <summary>
    /// The event carries no counselor id, so every item refreshes its own price info on any
    /// obtain-info change.
    /// </summary>
    private void CounselorsObtainInfoChangedHandler()
    {
        RefreshPriceInfo();
    }
}
