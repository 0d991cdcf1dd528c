/*
 * Shows one alliance-versus-alliance pairing as two bindable AllianceContext sides plus a
 * FirstWinning flag and a pair of bar values. The constructor builds both sides from a
 * CompetitionOtherAlliancesPair, decides which side leads and computes the bar ratios. Clicking a
 * side either shows an alert, when that alliance is missing, or requests its info from the server.
 * While a request is pending, _currentContext holds the clicked side and further clicks are
 * ignored. The reply handler opens EnemyAlliancePanel. The error handler clears that side and
 * recomputes the bars. Both handlers, and Clean, detach the server events.
 */
using System;
using EZData;
using UnityEngine;

public class AllianceBattleOtherWarsBlock : DynamicControl
{
    /// <summary>
    /// This holds the side whose info request is in flight. Because it is non-null,
    /// TryOpenAllianceInfoPanel returns early until a reply, an error or Clean resets it to null.
    /// </summary>
    private AllianceContext _currentContext = null;

    private readonly Property<AllianceContext> _privateAlliance1Property = new Property<AllianceContext>();

    private readonly Property<AllianceContext> _privateAlliance2Property = new Property<AllianceContext>();

    private readonly Property<bool> _privateFirstWinningProperty = new Property<bool>();

    /// <summary>
    /// Bindable view model for one side of the pair. The block creates two of them, and both share
    /// the block's click handler.
    /// </summary>
    public class AllianceContext : Context
    {
        public readonly int AllianceId;

        /// <summary>
        /// Raw points, used for FirstWinning and the bar ratios. Points holds the formatted text
        /// shown to the user.
        /// </summary>
        public double PointsValue { get; private set; }

        private readonly Property<bool> _privateExistsProperty = new Property<bool>();

        private readonly Property<Texture2D> _privateFormImageProperty = new Property<Texture2D>();

        private readonly Property<Texture2D> _privateIconImageProperty = new Property<Texture2D>();

        private readonly Property<string> _privatePointsProperty = new Property<string>();

        private readonly Property<string> _privateNameProperty = new Property<string>();

        private readonly Property<float> _privateScrollValueProperty = new Property<float>();

        private readonly ParameterHandler<AllianceContext> _onClick;

        public AllianceContext(DynamicControl parent, int allianceId, double points, Data.AllianceData alliance, ParameterHandler<AllianceContext> onClick)
        {
            AllianceId = allianceId;
            // A side exists only with a non-zero id and non-null data. Otherwise the constructor
            // returns early with PointsValue 0 and no name, points or crest, but AllianceId and
            // the click handler are still stored, so a click can show the alert.
            Exists = allianceId != 0 && alliance != null; 
            _onClick = onClick;

            if (!Exists)
            {
                return;
            }

            PointsValue = points;
            SetAllianceTexture(alliance.Gerb, parent);
            Name = alliance.Name;
            // Math.Round with no mode rounds halves to even before formatting, e.g. 12345.6
            // becomes 12346 and 12344.5 becomes 12344.
            Points = Helper.FormatNumberWithSeparator(Math.Round(points), ",");
        }

        public Property<bool> ExistsProperty
        {
            get { return _privateExistsProperty; }
        }

        public bool Exists
        {
            get { return ExistsProperty.GetValue(); }
            set { ExistsProperty.SetValue(value); }
        }

        public Property<Texture2D> FormImageProperty
        {
            get { return _privateFormImageProperty; }
        }

        public Texture2D FormImage
        {
            get { return FormImageProperty.GetValue(); }
            set { FormImageProperty.SetValue(value); }
        }

        public Property<Texture2D> IconImageProperty
        {
            get { return _privateIconImageProperty; }
        }

        public Texture2D IconImage
        {
            get { return IconImageProperty.GetValue(); }
            set { IconImageProperty.SetValue(value); }
        }

        public Property<string> PointsProperty
        {
            get { return _privatePointsProperty; }
        }

        public string Points
        {
            get { return PointsProperty.GetValue(); }
            set { PointsProperty.SetValue(value); }
        }

        public Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }

        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }

        public Property<float> ScrollValueProperty
        {
            get { return _privateScrollValueProperty; }
        }

        public float ScrollValue
        {
            get { return ScrollValueProperty.GetValue(); }
            set { ScrollValueProperty.SetValue(value); }
        }

        /// <summary>
        /// Passes this context to the shared handler, which decides whether to alert or to request
        /// alliance info; with no handler the click does nothing.
        /// </summary>
        public void Click()
        {
            if (_onClick != null)
            {
                _onClick(this);
            }
        }

        /// <summary>
        /// Marks the side as missing and zeroes its points so a following UpdatePoints treats it as
        /// absent. AllianceId and the crest images are left as they were.
        /// </summary>
        public void Clear()
        {
            Exists = false;
            PointsValue = 0;
            Name = string.Empty;
            Points = string.Empty;
        }

        private void SetAllianceTexture(string gerb, DynamicControl parent)
        {
            // The crest textures are written into this context's icon and form properties through
            // the owning control's SetImage.
            DataHelper.InitAllianceCrest(gerb, IconImageProperty, FormImageProperty, parent.SetImage);
        }

        private void SetGreyAllianceTexture(DynamicControl parent)
        {
            CrestColor crestColor = (CrestColor)CoreBase.Game.Dictionary.AllianceCrestsColors[1];
            string formName = crestColor.Forms[1].AssetId;
            parent.SetImage(FormImageProperty, formName, false);
        }
    }

    public AllianceBattleOtherWarsBlock(CompetitionOtherAlliancesPair pair) : base("Competitions/AllianceBattle/AllianceBattleOtherWarsBlock")
    {
        Alliance1 = new AllianceContext(this, pair.AllianceId1, pair.AlliancePoints1, pair.Alliance1, TryOpenAllianceInfoPanel);
        Alliance2 = new AllianceContext(this, pair.AllianceId2, pair.AlliancePoints2, pair.Alliance2, TryOpenAllianceInfoPanel);
        // Ties go to the first side, and a missing second side also makes the first lead; e.g. 0
        // against 0 with both existing gives true.
        FirstWinning = Alliance1.PointsValue >= Alliance2.PointsValue || !Alliance2.Exists;

        UpdatePoints();
    }

    public Property<AllianceContext> Alliance1Property
    {
        get { return _privateAlliance1Property; }
    }

    public AllianceContext Alliance1
    {
        get { return Alliance1Property.GetValue(); }
        set { Alliance1Property.SetValue(value); }
    }

    public Property<AllianceContext> Alliance2Property
    {
        get { return _privateAlliance2Property; }
    }

    public AllianceContext Alliance2
    {
        get { return Alliance2Property.GetValue(); }
        set { Alliance2Property.SetValue(value); }
    }

    public Property<bool> FirstWinningProperty
    {
        get { return _privateFirstWinningProperty; }
    }

    public bool FirstWinning
    {
        get { return FirstWinningProperty.GetValue(); }
        set { FirstWinningProperty.SetValue(value); }
    }

    /// <summary>
    /// Detaches both server handlers and drops the pending side, so a reply that arrives after
    /// cleanup does not reach this block.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Error.Error -= ErrorHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceGetInfoHandler;

        _currentContext = null;
    }

    /// <summary>
    /// The base version moves only the first bar; UpdatePoints pins the second bar at 1.
    /// </summary>
    protected virtual void SetScrollsValue(float value)
    {
        Alliance1.ScrollValue = value;
    }

    /// <summary>
    /// The second bar stays full and the first shows the first side's share, rounded to two places;
    /// e.g. 300 against 100 gives 300 / 400 = 0.75. With a zero total, both or neither existing
    /// gives 0.5, only the first existing gives 1 and only the second gives 0.
    /// </summary>
    private void UpdatePoints()
    {
        double allPoints = Alliance1.PointsValue + Alliance2.PointsValue;
        Alliance2.ScrollValue = 1f;
        if (allPoints > 0)
        {
            double value = Math.Round(Alliance1.PointsValue / allPoints, 2);
            SetScrollsValue((float)value);
        }
        else
            SetScrollsValue(Alliance1.Exists == Alliance2.Exists ? 0.5f : !Alliance2.Exists ? 1 : 0);
    }

    private void TryOpenAllianceInfoPanel(AllianceContext context)
    {
        if (_currentContext != null)
        {
            return;
        }

        // A missing side never triggers a request; it shows the alert, and _currentContext stays
        // null so later clicks still work.
        if (!context.Exists)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, (string)Language.Message.Warnings[37], PanelManager.Back, Language.Common.Close, null, null, false);
            return;
        }

        // Handlers are attached before the request is sent, and the pending side is recorded, so
        // either reply finds them in place.
        CoreBase.Server.Error.Error += ErrorHandler;
        CoreBase.Server.Alliance.AllianceInfo += AllianceGetInfoHandler;

        _currentContext = context;
        CoreBase.Game.AllianceManager.GetAllianceInfo(_currentContext.AllianceId);
    }

    /// <summary>
    /// Reacts to any error code. It treats the pending alliance as gone: it clears that side,
    /// recomputes the bars, releases the click lock and shows the same alert used for a missing
    /// side.
    /// </summary>
    private void ErrorHandler(int error)
    {
        CoreBase.Server.Error.Error -= ErrorHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceGetInfoHandler;

        _currentContext.Clear();
        UpdatePoints();
        _currentContext = null;

        PanelManager.OpenAlertDialog(Language.Message.Attention, (string)Language.Message.Warnings[37], PanelManager.Back, Language.Common.Close, null, null, false);
    }

    /// <summary>
    /// On success it detaches both handlers, releases the click lock and opens EnemyAlliancePanel
    /// with the received data under the key "alliance".
    /// </summary>
    private void AllianceGetInfoHandler(Data.AllianceData allianceData)
    {
        CoreBase.Server.Error.Error -= ErrorHandler;
        CoreBase.Server.Alliance.AllianceInfo -= AllianceGetInfoHandler;

        _currentContext = null;

        PanelData data = new PanelData();
        data.Set("alliance", allianceData);

        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);
        SoundManager.Instance.PlaySoundByName("alliance");
    }
}
