/*
 * Shows one selected rune fragment type: how many fragments the user holds against the rune's
 * fragment price, and the rune that combining them produces. SelectFragment and the craft
 * manager's RuneFragmentChanged notification both lead to UpdateFragment. UpdateFragment resets
 * the block, fills the result display through SetResult, raises ReadyToCompineEvent or
 * NotEnoughtFragmentEvent, then refreshes the progress text, rune count and buttons through
 * UpdateUI. CreateControls subscribes to RuneFragmentChanged and Clean unsubscribes, so the two
 * must stay paired. CombineClick sends a server request for as many runes as the held fragments
 * cover, then drops the selection.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class FragmentCombinationBlock : DynamicControl
{
    protected UISprite _classSprite;

    protected UITexture _resultTexture;

    protected TweenAlpha _stoneTweenAlpha;

    protected TweenScale _stoneTweenScale;

    protected UILabel _resultCountLabel;

    private DictionaryInfo.RuneFragment _currentFragment;

    private DictionaryInfo.Rune _resultRune;

    /// <summary>
    /// Number of fragments held for _currentFragment's type, as last passed to UpdateFragment.
    /// </summary>
    protected int _currentCount;

    /// <summary>
    /// How many whole runes _currentCount covers, set by UpdateRuneCount and read by CombineClick
    /// to size the server request.
    /// </summary>
    protected int _availableStoneCount;

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<Texture2D> _privateClassProperty = new EZData.Property<Texture2D>();

    private readonly EZData.Property<string> _privateCombineCountTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateStoneCountProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateStoneCountColorProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateResultNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateShowCombineBtnProperty = new EZData.Property<bool>();

    private readonly EZData.Property<bool> _privateActiveCombineBtnProperty = new EZData.Property<bool>();

    private readonly EZData.Property<double> _privateSliderValueProperty = new EZData.Property<double>();

    private readonly EZData.Property<bool> _privateResultVisibleProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateResultClassNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateClassSpriteProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateResultEffectVisibleProperty = new EZData.Property<bool>();

    /// <summary>
    /// Raised from UpdateFragment with the fragment's rune when the held count is below its
    /// fragment price.
    /// </summary>
    public event ParameterHandler<DictionaryInfo.Stone> NotEnoughtFragmentEvent;

    /// <summary>
    /// Raised from UpdateFragment with the fragment's rune when the held count reaches or passes
    /// its fragment price.
    /// </summary>
    public event ParameterHandler<DictionaryInfo.Stone> ReadyToCompineEvent;

    public event ParameterHandler<DictionaryInfo.Stone> ResultEvent;

    public FragmentCombinationBlock() : base("BuildingsPanel/RuneShop/Combination/Combination")
    {
    }

    /// <summary>
    /// Each Property/plain pair below exposes the EZData property for binding and a plain accessor
    /// that reads or writes it through GetValue and SetValue.
    /// </summary>
    public EZData.Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public EZData.Property<Texture2D> ClassProperty
    {
        get { return _privateClassProperty; }
    }

    public Texture2D Class
    {
        get { return ClassProperty.GetValue(); }
        set { ClassProperty.SetValue(value); }
    }

    public EZData.Property<string> CombineCountTextProperty
    {
        get { return _privateCombineCountTextProperty; }
    }

    public string CombineCountText
    {
        get { return CombineCountTextProperty.GetValue(); }
        set { CombineCountTextProperty.SetValue(value); }
    }

    public EZData.Property<string> StoneCountProperty
    {
        get { return _privateStoneCountProperty; }
    }

    public string StoneCount
    {
        get { return StoneCountProperty.GetValue(); }
        set { StoneCountProperty.SetValue(value); }
    }

    public EZData.Property<string> StoneCountColorProperty
    {
        get { return _privateStoneCountColorProperty; }
    }

    public string StoneCountColor
    {
        get { return StoneCountColorProperty.GetValue(); }
        set { StoneCountColorProperty.SetValue(value); }
    }

    public EZData.Property<string> ResultNameProperty
    {
        get { return _privateResultNameProperty; }
    }

    public string ResultName
    {
        get { return ResultNameProperty.GetValue(); }
        set { ResultNameProperty.SetValue(value); }
    }

    public EZData.Property<bool> ShowCombineBtnProperty
    {
        get { return _privateShowCombineBtnProperty; }
    }

    public bool ShowCombineBtn
    {
        get { return ShowCombineBtnProperty.GetValue(); }
        set { ShowCombineBtnProperty.SetValue(value); }
    }

    public EZData.Property<bool> ActiveCombineBtnProperty
    {
        get { return _privateActiveCombineBtnProperty; }
    }

    public bool ActiveCombineBtn
    {
        get { return ActiveCombineBtnProperty.GetValue(); }
        set { ActiveCombineBtnProperty.SetValue(value); }
    }

    public EZData.Property<double> SliderValueProperty
    {
        get { return _privateSliderValueProperty; }
    }

    /// <summary>
    /// Held count divided by price, set in UpdateProgressBar and not clamped, so 250 fragments
    /// against a price of 100 give 2.5.
    /// </summary>
    public double SliderValue
    {
        get { return SliderValueProperty.GetValue(); }
        set { SliderValueProperty.SetValue(value); }
    }

    public EZData.Property<bool> ResultVisibleProperty
    {
        get { return _privateResultVisibleProperty; }
    }

    public bool ResultVisible
    {
        get { return ResultVisibleProperty.GetValue(); }
        set { ResultVisibleProperty.SetValue(value); }
    }

    public EZData.Property<string> ResultClassNameProperty
    {
        get { return _privateResultClassNameProperty; }
    }

    public string ResultClassName
    {
        get { return ResultClassNameProperty.GetValue(); }
        set { ResultClassNameProperty.SetValue(value); }
    }

    public EZData.Property<string> ClassSpriteProperty
    {
        get { return _privateClassSpriteProperty; }
    }

    public string ClassSprite
    {
        get { return ClassSpriteProperty.GetValue(); }
        set { ClassSpriteProperty.SetValue(value); }
    }

    public EZData.Property<bool> ResultEffectVisibleProperty
    {
        get { return _privateResultEffectVisibleProperty; }
    }

    public bool ResultEffectVisible
    {
        get { return ResultEffectVisibleProperty.GetValue(); }
        set { ResultEffectVisibleProperty.SetValue(value); }
    }

    public override void Clean()
    {
        // Undoes the RuneFragmentChanged subscription made in CreateControls, so a cleaned block
        // no longer reacts to fragment changes.
        base.Clean();
        CoreBase.Game.CraftManager.RuneFragmentChanged -= OnFragmentChanged;
        Helper.StopWait("scale");
    }

    public void SelectFragment(DictionaryInfo.RuneFragment fragment, int count)
    {
        // Compares by reference, so a different instance of the same fragment type still counts as
        // a new selection and replays the idle animation, even when UpdateFragment then returns
        // early.
        bool selectedNewStone = !ReferenceEquals(fragment, _currentFragment);
        bool countChanged = _currentCount != count;

        if (selectedNewStone || countChanged) UpdateFragment(fragment, count);
        if (selectedNewStone) PlayIdleAnimation();
    }

    public void UpdateFragment(DictionaryInfo.RuneFragment fragment, int count)
    {
        // Skips all work when the same fragment type and count are already shown. If either
        // fragment is null the update always proceeds.
        if (_currentFragment != null && fragment != null && _currentFragment.Type == fragment.Type && _currentCount == count) return;

        // ResetValues nulls _currentFragment and zeroes _currentCount, so both must be assigned
        // after it and not before.
        ResetValues();
        _currentCount = count;
        _currentFragment = fragment;
        // A null fragment leaves the block in its reset state and returns before any event is
        // raised or UpdateUI runs.
        if (fragment == null) return;
        SetResult(fragment.Rune);
        // With a price of 50, a count of 50 or more raises ReadyToCompineEvent and dims the result
        // texture to alpha 0.7. A count of 49 raises NotEnoughtFragmentEvent instead.
        if (_currentCount >= _currentFragment.Rune.FragmetPrice.Value)
        {
            if (ReadyToCompineEvent != null) ReadyToCompineEvent(_currentFragment.Rune);
            _resultTexture.alpha = 0.7f;
        }
        else if (NotEnoughtFragmentEvent != null) NotEnoughtFragmentEvent(_currentFragment.Rune);

        UpdateUI();
    }

    public void ResetValues()
    {
        // Leaves _availableStoneCount untouched. Only UpdateRuneCount assigns it, and only when a
        // fragment is selected.
        _currentFragment = null;
        _currentCount = 0;
        ResultName = string.Empty;
        ResultClassName = string.Empty;
        ResultVisible = false;
        _resultRune = null;
        ClearResultImages();
    }

    protected void UpdateUI()
    {
        // UpdateRuneCount must run before anything reads _availableStoneCount. CombineClick relies
        // on the value it leaves.
        UpdateProgressBar();
        UpdateRuneCount();
        UpdateButtonsEnabled();
    }

    protected virtual void UpdateButtonsEnabled()
    {
        // With no selection the combine button is shown but inactive.
        if (_currentFragment == null)
        {
            ShowCombineBtn = true;
            ActiveCombineBtn = false;
            return;
        }

        if (_currentCount >= _currentFragment.Rune.FragmetPrice.Value)
        {
            // Enough fragments for at least one rune: the button is shown and active.
            ShowCombineBtn = ActiveCombineBtn = true;
            return;
        }

        // Too few fragments hides the button and leaves ActiveCombineBtn as it was.
        ShowCombineBtn = false;
    }

    protected virtual void ClearResultImages()
    {
        SetImage(ImageProperty, null, false);
        SetImageFromResource(ClassProperty, null, false, false);
        ClassSprite = null;

        // Zero alpha hides the class sprite until SetResult gives it the Simple class color. The
        // null check covers a sprite that was not found.
        if (_classSprite != null) _classSprite.color = new Color(0f, 0f, 0f, 0f);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Paired with the unsubscription in Clean.
        CoreBase.Game.CraftManager.RuneFragmentChanged += OnFragmentChanged;

        // Components must be looked up before ResetValues and UpdateUI, which touch _classSprite
        // and _resultCountLabel.
        InitComponents();
        ResetValues();
        UpdateUI();
    }

    protected virtual void InitComponents()
    {
        _classSprite = this.FindAndGetComponent<UISprite>("ResultElement/MaterialClass");
        // The alpha tween, the scale tween and the result texture all sit on the same
        // ResultElement/Texture object.
        _stoneTweenAlpha = this.FindAndGetComponent<TweenAlpha>("ResultElement/Texture");
        _stoneTweenScale = this.FindAndGetComponent<TweenScale>("ResultElement/Texture");
        _resultTexture = this.FindAndGetComponent<UITexture>("ResultElement/Texture");
        _resultCountLabel = this.FindAndGetComponent<UILabel>("StoneCount/Label");
    }

    protected virtual void OnFragmentChanged(System.Collections.Generic.List<int> fragmentTypes)
    {
        // Ignores notifications when nothing is selected or when the changed types do not include
        // the current one.
        if (_currentFragment == null || !fragmentTypes.Contains(_currentFragment.Type)) return;
        RuneFragmentData runeFragmentData;
        CoreBase.Game.User.RuneFragments.TryGetValue(_currentFragment.Type, out runeFragmentData);
        // A type missing from the user's fragments leaves runeFragmentData null and counts as 0.
        // UpdateFragment then returns early if that count is already shown.
        var count = runeFragmentData != null ? runeFragmentData.Count : 0;
        UpdateFragment(_currentFragment, count);
    }

    protected virtual void UpdateRuneCount()
    {
        if (_currentFragment == null)
        {
            StoneCount = "0";
            StoneCountColor = GetNormalCountColor();
            return;
        }

        // Whole runes only: 250 fragments at a price of 100 give 2, and 99 give 0.
        _availableStoneCount = (int)System.Math.Floor((float)_currentCount / _currentFragment.Rune.FragmetPrice.Value);
        StoneCount = Helper.FormatNumberWithSeparator(_availableStoneCount);

        // At least one rune available keeps the normal color with a shadow on the label. Zero
        // switches to the red color with no effect.
        if (_availableStoneCount > 0)
        {
            StoneCountColor = GetNormalCountColor();
            _resultCountLabel.effectStyle = UILabelBase.Effect.Shadow;
            return;
        }

        StoneCountColor = GetRedCountColor();
        _resultCountLabel.effectStyle = UILabelBase.Effect.None;
    }

    /// <summary>
    /// Overridable. The string goes into StoneCountColor unchanged.
    /// </summary>
    protected virtual string GetRedCountColor()
    {
        return "FF2220FF";
    }

    protected virtual string GetNormalCountColor()
    {
        return "FFE49CFF";
    }

    protected virtual void UpdateProgressBar()
    {
        if (_currentFragment == null)
        {
            CombineCountText = GetEmptyCombineCountText();
            SliderValue = 0d;
            return;
        }

        // Formats as held over price with separators, such as 120/100, while SliderValue becomes
        // 1.2.
        CombineCountText = Helper.FormatNumberWithSeparator(_currentCount) + '/' +
                           Helper.FormatNumberWithSeparator(_currentFragment.Rune.FragmetPrice.Value);
        SliderValue = (double) _currentCount / _currentFragment.Rune.FragmetPrice.Value;
    }

    /// <summary>
    /// Overridable text shown in place of the count when nothing is selected.
    /// </summary>
    protected virtual string GetEmptyCombineCountText()
    {
        return string.Empty;
    }

    /// <summary>
    /// The result is always shown at the Simple material class: the icon for that level, the sprite
    /// tinted with that class's color, and the sprite name "Simple".
    /// </summary>
    protected void SetResult(DictionaryInfo.Rune rune)
    {
        SetImage(ImageProperty, rune.GetIconByLevel(MaterialClassType.Simple), false);
        Color color;
        NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(MaterialClassType.Simple), out color);
        if (_classSprite != null) _classSprite.color = color;
        ClassSprite = "Simple";
        ResultVisible = true;
        // Stored so that InfoClick can pass the rune to the information dialog.
        _resultRune = rune;
        SetResultData(rune);
    }

    protected virtual void SetResultData(DictionaryInfo.Stone stone)
    {
        ResultName = stone.Name;
        // The class name text comes from the provider matched to this stone, again for the Simple
        // class.
        ResultClassName = StoneProvider.GetProviderByStone(stone).TextProvider.ClassName(MaterialClassType.Simple);
    }

    private void PlayIdleAnimation()
    {
        // An idle animation that is already running is stopped and its scale set back to 1, so the
        // restart begins from rest.
        if (_stoneTweenScale.isActiveAndEnabled)
        {
            _stoneTweenAlpha.enabled = false;
            _stoneTweenScale.enabled = false;
            _stoneTweenScale.gameObject.transform.localScale = new Vector3(1, 1, 1);
        }

        _stoneTweenAlpha.Reset(0f);
        _stoneTweenScale.Reset(0f);
        // Both tweens ping-pong linearly over 2 seconds: alpha between 0.8 and 0.5, scale between
        // 1 and 0.9.
        _stoneTweenAlpha.from = 0.8f;
        _stoneTweenAlpha.to = 0.5f;
        _stoneTweenAlpha.duration = 2f;
        _stoneTweenAlpha.style = UITweener.Style.PingPong;
        _stoneTweenAlpha.method = UITweener.Method.Linear;
        _stoneTweenScale.from = new Vector3(1, 1, 1);
        _stoneTweenScale.to = new Vector3(0.9f, 0.9f, 0.9f);
        _stoneTweenScale.duration = 2f;
        _stoneTweenScale.style = UITweener.Style.PingPong;
        _stoneTweenScale.method = UITweener.Method.Linear;
        _stoneTweenAlpha.enabled = true;
        _stoneTweenScale.enabled = true;
        ResultEffectVisible = false;
    }

    private void ClearResultAfterCombine()
    {
        // Clears only the selection. The count, result name and result images stay, while UpdateUI
        // shows the empty progress text and a count of "0".
        _currentFragment = null;
        UpdateUI();
    }

    public void CombineClick()
    {
        // Returns when the held fragments cover no whole rune.
        if (_availableStoneCount == 0) return;
        PlayCombineAnimation();
        // Requests _availableStoneCount runes of this type for the current city. This must happen
        // before ClearResultAfterCombine nulls _currentFragment.
        CoreBase.Server.Craft.CombineRune(CoreBase.Game.User.CurrentCityId, _currentFragment.Rune.Type,
            _availableStoneCount);
        SoundManager.Instance.PlaySoundByName("rune_create", "rune_create");
        ClearResultAfterCombine();
    }

    /// <summary>
    /// Empty hook that subclasses can override. CombineClick calls it before sending the request.
    /// </summary>
    public virtual void PlayCombineAnimation()
    {
    }

    public void HowFindClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        var data = new PanelData();
        var provider = IoCSetup.Resolve<RuneFragmentTextProvider>();
        // The dialog receives the provider's how-to-find text under the key "info".
        data.Set("info", provider.GetHowFindInfo());
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ItemProblemInfoDialog>(), data, -1f);
    }

    public void InfoClick()
    {
        // Does nothing until a result rune has been set by SetResult.
        if (!ResultVisible) return;
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        var data = new PanelData();
        data.Set("state", JewelryInformationDialog.JewelryInformationState.CombineFragments);
        data.Set("class", MaterialClassType.Simple);
        data.Set("stone", _resultRune);
        PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), data);
    }
}
