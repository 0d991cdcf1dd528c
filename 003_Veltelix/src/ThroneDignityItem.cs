using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Титул. Отображается в списке
/// </summary>
public class ThroneDignityItem : DynamicControl
{
    /// <summary>
    /// Метод создания элемента
    /// </summary>
    public ThroneDignityItem(EffectDignity dignity, Data.EffectDignityData dignityData = null, bool isSelectable = false) : base("WorldThrone/ThroneDignityItem")
    {
        IsFlexibleHeight = true;

        IsSelectable = isSelectable;
        _dignity = dignity;
        DignityData = dignityData;

        if (DignityData != null)
        {
            // Target exists only when data is given; code that reads Target and DignityData needs
            // this data.
            Target = new Data.EffectDignityTarget(DignityData);
        }
    }

    /// <summary>
    /// Данные титула
    /// </summary>
    private readonly EffectDignity _dignity;

    protected readonly Data.EffectDignityData DignityData;
    protected readonly Data.EffectDignityTarget Target;

    /// <summary>
    /// Событие выбора титула
    /// </summary>
    public ParameterHandler<int> OnSelect;

    /// <summary>
    /// Есть ли назначение на королевство
    /// </summary>
    private readonly Property<bool> _privateTargetVisibleProperty = new Property<bool>();

    /// <summary>
    /// Есть ли назначение на королевство
    /// </summary>
    public Property<bool> TargetVisibleProperty
    {
        get { return _privateTargetVisibleProperty; }
    }

    /// <summary>
    /// Есть ли назначение на королевство
    /// </summary>
    public bool TargetVisible
    {
        get { return TargetVisibleProperty.GetValue(); }
        set { TargetVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Название титула
    /// </summary>
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    /// <summary>
    /// Название титула
    /// </summary>
    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    /// <summary>
    /// Название титула
    /// </summary>
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    /// <summary>
    /// Аватар цели, на которую назначен эффект
    /// </summary>
    private readonly Property<Texture2D> _privateTargetAvatarProperty = new Property<Texture2D>();

    /// <summary>
    /// Аватар цели, на которую назначен эффект
    /// </summary>
    public Property<Texture2D> TargetAvatarProperty
    {
        get { return _privateTargetAvatarProperty; }
    }

    /// <summary>
    /// Аватар цели, на которую назначен эффект
    /// </summary>
    public Texture2D TargetAvatar
    {
        get { return TargetAvatarProperty.GetValue(); }
        set { TargetAvatarProperty.SetValue(value); }
    }

    /// <summary>
    /// Рамка аватара цели, на которую назначен эффект
    /// </summary>
    private readonly Property<Texture2D> _privateTargetAvatarFormProperty = new Property<Texture2D>();

    /// <summary>
    /// Рамка аватара цели, на которую назначен эффект
    /// </summary>
    public Property<Texture2D> TargetAvatarFormProperty
    {
        get { return _privateTargetAvatarFormProperty; }
    }

    /// <summary>
    /// Рамка аватара цели, на которую назначен эффект
    /// </summary>
    public Texture2D TargetAvatarForm
    {
        get { return TargetAvatarFormProperty.GetValue(); }
        set { TargetAvatarFormProperty.SetValue(value); }
    }

    /// <summary>
    /// Иконка титула
    /// </summary>
    private readonly Property<Texture2D> _privateDignityIconProperty = new Property<Texture2D>();

    /// <summary>
    /// Иконка титула
    /// </summary>
    public Property<Texture2D> DignityIconProperty
    {
        get { return _privateDignityIconProperty; }
    }

    /// <summary>
    /// Иконка титула
    /// </summary>
    public Texture2D DignityIcon
    {
        get { return DignityIconProperty.GetValue(); }
        set { DignityIconProperty.SetValue(value); }
    }
    /// <summary>
    /// Видимость таймера
    /// </summary>
    private readonly Property<bool> _privateTimerVisibleProperty = new Property<bool>();

    /// <summary>
    /// Видимость таймера
    /// </summary>
    public Property<bool> TimerVisibleProperty
    {
        get { return _privateTimerVisibleProperty; }
    }

    /// <summary>
    /// Видимость таймера
    /// </summary>
    public bool TimerVisible
    {
        get { return TimerVisibleProperty.GetValue(); }
        set { TimerVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Текст времени
    /// </summary>
    private readonly Property<string> _privateTimeTextProperty = new Property<string>();

    /// <summary>
    /// Текст времени
    /// </summary>
    public Property<string> TimeTextProperty
    {
        get { return _privateTimeTextProperty; }
    }

    /// <summary>
    /// Текст времени
    /// </summary>
    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Текст назначения/не назначена
    /// </summary>
    private readonly Property<string> _privateAssignedToTextProperty = new Property<string>();

    /// <summary>
    /// Текст назначена на некое королевство
    /// </summary>
    public Property<string> AssignedToTextProperty
    {
        get { return _privateAssignedToTextProperty; }
    }

    /// <summary>
    /// Текст назначена на некое королевство
    /// </summary>
    public string AssignedToText
    {
        get { return AssignedToTextProperty.GetValue(); }
        set { AssignedToTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Можно ли выбрать титул
    /// </summary>
    private readonly Property<bool> _privateIsSelectableProperty = new Property<bool>();

    /// <summary>
    /// Можно ли выбрать титул
    /// </summary>
    public Property<bool> IsSelectableProperty
    {
        get { return _privateIsSelectableProperty; }
    }

    /// <summary>
    /// Можно ли выбрать титул
    /// </summary>
    public bool IsSelectable
    {
        get { return IsSelectableProperty.GetValue(); }
        set
        {
            IsSelectableProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Событие клика на Контроллер
    /// </summary>
    public void DetailsClick()
    {
        // Titles that are already assigned, or not selectable, ignore clicks and do not raise
        // OnSelect.
        if (!IsSelectable || TargetVisible)
        {
            return;
        }

        if (OnSelect != null)
        {
            OnSelect(_dignity.Id);
        }
    }

    /// <summary>
    /// Событие клика на инфо
    /// </summary>
    public void InfoBtnClick()
    {
        // The info button opens the player, alliance or kingdom panel depending on the title's
        // target type. DignityData must be set here.
        switch (_dignity.TargetType)
        {
            case DignityTargetType.User:
                RequestUserStatistic(DignityData.User.Id, (data) =>
                {
                    PanelManager.ShowEnemyPlayerPanel(data, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
                });
                break;
            case DignityTargetType.Alliance:
                PanelData panelData = new PanelData();
                panelData.Set("allianceId", DignityData.Alliance.Id);
                PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), panelData);
                SoundManager.Instance.PlaySoundByName("alliance");
                break;
            case DignityTargetType.Kingdom:
                PanelManager.ShowKingdomLocationDialog(CoreBase.Game.KingdomManager.KingdomsById[DignityData.KingdomId]);
                break;
        }
    }

    public override Transform ContentTransform
    {
        get { return Find("content"); }
    }

    public override Point PreferableSize
    {
        get
        {
            if (_preferableSizeController != null)
            {
                _preferableSizeController.SetParameter("isSelectable", IsSelectable);
            }

            return base.PreferableSize;
        }
    }

    /// <summary>
    /// Метод установки высоты итема релейаутом
    /// </summary>
    protected virtual void SetItemHeight()
    {
    }

    /// <summary>
    /// Устанавливаем текст, назначено ли на какое-нибудь королевство
    /// </summary>
    protected virtual void SetAssignText()
    {
        // Both variants use the same colour tag. The assigned variant fills the target's name into
        // the localized template in a brighter colour.
        AssignedToText = TargetVisible ? string.Format("[DCA563]" + Language.EmperorKingdom.Decrees_Tab_IssuedForKingdom + "[-]", string.Format("[FFE49C]{0}[-]", TargetName)) : 
            string.Format("[DCA563]{0}[-]", Language.EmperorKingdom.Decrees_Tab_NotIssued);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Title = (string) Language.EmperorKingdom.Titles_Name[_dignity.Id];

        // Bonus rows are added as children into ContentTransform ("content").
        AddBoosts();

        // A target is shown only for issued titles. LoadAvatar and TargetName rely on this because
        // they use Target.
        TargetVisible = DignityData != null && DignityData.DignityState == DignityState.Issued;

        SetAssignText();

        // Загрузка иконки титула
        SetImage(DignityIconProperty, CoreBase.Game.Dictionary.EffectDignities[_dignity.Id].Image, false);
        
        if (TargetVisible)
        {
            LoadAvatar();
        }

        // Called last, after the bonus rows are added, so that overrides can measure the finished
        // content.
        SetItemHeight();
    }

    private void LoadAvatar()
    {
        Target.SetImage(TargetAvatarProperty, TargetAvatarFormProperty, SetImage);
    }

    private string TargetName
    {
        get { return Target.GetTargetName(); }
    }

    /// <summary>
    /// Текущий цвет бонуса
    /// </summary>
    protected virtual string BoostColor
    {
        get { return "[553615]"; }
    }
    
    /// <summary>
    /// Метод добавления изменения параметров
    /// </summary>
    private void AddBoosts()
    {
        foreach (EffectBonus bonus in _dignity.Bonuses)
        {
            AddChild(IoCSetup.Resolve<ThroneDignityEffectItem>(bonus, IsSelectable));
        }
    }
}
