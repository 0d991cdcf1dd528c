/*
 * Runs a card roulette as a per-frame state machine over twelve child cards. Mix() turns the cards
 * face down and starts Mixing, in which cards chase random points for two seconds before they
 * glide back to a 4×3 grid. When every card is in place the block waits for a click. The clicked
 * card becomes the award card, is labelled from the user's roulette data and flies toward the
 * centre while it grows. GetAward() returns everything to the open grid and to Idle. Each real
 * state change raises StateChanged.
 */
using UnityEngine;

/// <summary>
/// Block for mix and get roulette card
/// </summary>
public class RouletteCardMixerBlock : DynamicControl {
    private const float CardMixTime = 2f;
    private const int CardMixSpeed = 280;
    private const int CardReturnSpeed = 450;
    private const int CardMixRange = 150;
    private const float CardScaleFactor = 2.5f;
    private const float CardScaleSpeed = 3f;

    /// <summary>
    /// Time.time at which Mixing ends, set by Mix().
    /// </summary>
    private float _endTime;
    private MixerState _state;
    private RouletteCard _awardCard;

    public RouletteCardMixerBlock() : base() { }

    public event EmptyHandler StateChanged;

    public MixerState State {
        get { return _state; }
        // Assigning the current state is a no-op, so StateChanged fires only on actual
        // transitions.
        private set {
            if (_state == value) return;
            _state = value;
            if (StateChanged != null) StateChanged();
        }
    }

    public void Mix() {
        OpenCards(false);
        _endTime = Time.time + CardMixTime;
        State = MixerState.Mixing;
    }
    /// <summary>
    /// Does nothing until a card has been clicked, then resets its scale and snaps all cards back
    /// to the open grid.
    /// </summary>
    public void GetAward() {
        if (_awardCard == null) return;
        _awardCard.UIWidget.transform.localScale = Vector3.one;
        ToGrid();
        OpenCards(true);
        State = MixerState.Idle;
    }

    protected override void CreateControls () {
        base.CreateControls();
        IsFlexibleWidth = true;
        IsFlexibleHeight = true;
        _layoutType = LayoutType.None;
        UIWidget.pivot = UIWidget.Pivot.Center;
        State = MixerState.Idle;
        for (int i = 0; i < 12; i++) {
            RouletteCard card = new RouletteCard();
            card.Clicked += CardClickedHandler;
            AddChild(card);
        }
        ToGrid();
    }

    private void ToGrid(bool now = true) {
        Point size = null;
        for (int i = 0; i < ChildCount; i++) {
            var card = GetChild(i) as RouletteCard;
            if (card == null) continue;
            int line = i / 4;
            int row = i % 4;
            if (size == null) size = card.PreferableSize;
            Vector3 position = Vector3.zero;
            position.x = (row - 1.5f) * (size.X + 10);
            position.y = (line - 1) * (size.Y + 10);
            // Gives every card the same depth, which undoes the random depths set during mixing.
            card.UIWidget.depth = UIWidget.depth + 10;
            card.Update();
            if (now) {
                card.TargetPosition = Vector3.zero;
                card.UIWidget.transform.localPosition = position;
            } else {
                card.TargetPosition = position;
                card.Speed = CardReturnSpeed;
            }
        }
    }

    #region Updating

    /// <summary>
    /// Idle re-snaps the cards every frame. Mixing hands over to MixingEnd once _endTime passes.
    /// MixingEnd waits until every card has arrived. WaitClick has no per-frame work and advances
    /// only through a click.
    /// </summary>
    protected override void FrameUpdate() {
        base.FrameUpdate();
        switch (State) {
            case MixerState.Idle:
                ToGrid();
                OpenCards(true);
                break;
            case MixerState.Mixing:
                UpdateMixingState();
                if (Time.time < _endTime) break;
                State = MixerState.MixingEnd;
                ToGrid(false);
                break;
            case MixerState.MixingEnd:
                if (IsAllInPlace()) State = MixerState.WaitClick;
                break;
            case MixerState.LookAward:
                UpdateLookAward();
                break;
        }
    }
    /// <summary>
    /// Only cards that have reached their target get a new one, so each card keeps moving through a
    /// chain of points within ±150 and the random depth shuffles their overlap.
    /// </summary>
    private void UpdateMixingState() {
        for (int i = 0; i < ChildCount; i++) {
            var card = GetChild(i) as RouletteCard;
            if (card == null) continue;
            if (!card.IsTargetReach) continue;
            card.Speed = CardMixSpeed;
            card.TargetPosition = new Vector3(Random.Range(-CardMixRange, CardMixRange), Random.Range(-CardMixRange, CardMixRange), 0);
            card.UIWidget.depth = UIWidget.depth + 10 + Random.Range(-5, 5);
            card.Update();
        }
    }
    private void UpdateLookAward() {
        var transform = _awardCard.UIWidget.transform;
        transform.localScale = Helper.Lerp(transform.localScale, new Vector3(CardScaleFactor, CardScaleFactor, 1), CardScaleSpeed);
    }
    private void OpenCards(bool opened) {
        for (int i = 0; i < ChildCount; i++) {
            var card = GetChild(i) as RouletteCard;
            if (card == null) continue;
            card.Opened = opened;
        }
    }
    /// <summary>
    /// Non-card children are skipped, so with no cards the result is true.
    /// </summary>
    private bool IsAllInPlace() {
        for (int i = 0; i < ChildCount; i++) {
            var card = GetChild(i) as RouletteCard;
            if (card == null) continue;
            if (!card.IsTargetReach) return false;
        }
        return true;
    }

    #endregion

    /// <summary>
    /// Outside WaitClick clicks are ignored, so one card is picked per round.
    /// </summary>
    private void CardClickedHandler(RouletteCard card) {
        if (State != MixerState.WaitClick) return;
        _awardCard = card;
        State = MixerState.LookAward;

        var data = CoreBase.Game.User.Roulette;
        // A missing set or an empty award list falls back to showing the raw set and award ids.
        var set = CoreBase.Game.Dictionary.RouletteSets.ContainsKey(data.SetId) ? CoreBase.Game.Dictionary.RouletteSets[data.SetId] : null;
        var award = set != null ? set.Awards[data.AwardId] : null;
        var award0 = award != null && award.List.Count > 0 ? award.List[0] : null;
        if (award0 != null) _awardCard.Text = string.Format("award {0}: {1}", award0.Type, award0.Value);
        else _awardCard.Text = string.Format("set {0}, award {1}", data.SetId, data.AwardId);

        float distance = Vector3.Distance(_awardCard.UIWidget.transform.localPosition, new Vector3(1, 1, 0));
        _awardCard.Opened = true;
        // Speed scales with distance: 300 units away gives 300·3/1.5 = 600.
        _awardCard.Speed = (int)(distance * CardScaleSpeed / 1.5f);
        _awardCard.TargetPosition = new Vector3(1, 1, 0);
        // Places the award card five depth steps above the grid cards so that it draws on top.
        _awardCard.UIWidget.depth = UIWidget.depth + 15;
        _awardCard.Update();
    }
}
