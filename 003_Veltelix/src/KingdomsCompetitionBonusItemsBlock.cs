/*
 * Shows a competition's participation rewards: up to two item icons, a formatted description and a
 * take button that asks the server to hand out the presents. CreateControls fills the block only
 * when presents exist and have not been received, and only then subscribes to present and status
 * updates. The update handler swaps in current competition data and hides the block once presents
 * are received, the list is empty or the war has finished, then asks the parent to lay out again.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class KingdomsCompetitionBonusItemsBlock : DynamicControl
{
    public KingdomsCompetitionBonusItemsBlock(CompetitionData data) : base("Competitions/Kingdom/KingdomsCompetitionBonusItemsBlock")
    {
        // May be null, in which case CreateControls fills nothing and subscribes to nothing.
        _competition = data;
    }

    /// <summary>
    /// Color tags for the NGUI label; each colored part is closed with "[-]".
    /// </summary>
    protected const string ItemColor = "[FFD21F]";
    protected const string CountColor = "[ffe49c]";

    //properties

    private readonly Property<Texture2D> _privateItemIcon1Property = new Property<Texture2D>();

    public Property<Texture2D> ItemIcon1Property
    {
        get { return _privateItemIcon1Property; }
    }

    public Texture2D ItemIcon1
    {
        get { return ItemIcon1Property.GetValue(); }
        set { ItemIcon1Property.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateItemIcon2Property = new Property<Texture2D>();

    public Property<Texture2D> ItemIcon2Property
    {
        get { return _privateItemIcon2Property; }
    }

    public Texture2D ItemIcon2
    {
        get { return ItemIcon2Property.GetValue(); }
        set { ItemIcon2Property.SetValue(value); }
    }

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTakeBtnClickTextProperty = new Property<string>();

    public Property<string> TakeBtnClickTextProperty
    {
        get { return _privateTakeBtnClickTextProperty; }
    }

    public string TakeBtnClickText
    {
        get { return TakeBtnClickTextProperty.GetValue(); }
        set { TakeBtnClickTextProperty.SetValue(value); }
    }

    //methods

    public void TakeBtnClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", false);

        if (_competition != null)
        {
            // Only sends the request; a later UpdatePresents event reaches
            // CompetitionUpdateChangedHandler.
            CoreBase.Server.Competitions.TakePresents(_competition.TimerId);
        }
    }

    //overrides

    private CompetitionData _competition;

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CompetitionsManager.UpdatePresents -= CompetitionUpdateChangedHandler;
        CoreBase.Game.CompetitionsManager.UpdateStatus -= CompetitionUpdateChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        if (_competition == null || _competition.ReceivedPresents)
        {
            return;
        }

        // A second present is read only when the list holds one; the text names two presents.
        if (_competition.Presents.Count > 0)
        {
            PresentData present0 = _competition.Presents[0];
            // Null when only one present exists; the second icon is then left unset.
            PresentData present1 = _competition.Presents.Count > 1 ? _competition.Presents[1] : null;

            DictionaryInfo.Item item;
            // An icon is set only when the item dictionary knows the id and the entry is not null.
            if (CoreBase.Game.Dictionary.Items.TryGetValue(present0.ItemId, out item) && item != null)
            {
                SetImage(ItemIcon1Property, item.IconURL);
            }
            if (present1 != null && CoreBase.Game.Dictionary.Items.TryGetValue(present1.ItemId, out item) && item != null)
            {
                SetImage(ItemIcon2Property, item.IconURL);
            }

            if (present1 != null)
            {
                // With a single present, Text is left unset.
                SetText(present0, present1);
            }

            TakeBtnClickText = Language.Common.Take;

            // Update events are subscribed only when the block has been populated.
            CoreBase.Game.CompetitionsManager.UpdatePresents += CompetitionUpdateChangedHandler;
            CoreBase.Game.CompetitionsManager.UpdateStatus += CompetitionUpdateChangedHandler;
        }
    }

    protected virtual void SetText(PresentData item0, PresentData item1)
    {
        // Arguments in order: first item name, first count, second item name, second count. Each
        // is wrapped in its color tag, and the whole text is wrapped in a base color.
        Text = string.Format(
            "[dca563]" + Language.KingdomsWar.YouGetItemsForTakingPartInTheCompetition + "[-]",
            
            ItemColor + (string) Language.Items.Name[item0.ItemId] + "[-]",
            CountColor + item0.Value + "[-]",
            ItemColor + (string) Language.Items.Name[item1.ItemId] + "[-]",
            CountColor + item1.Value + "[-]");
    }

    private void CompetitionUpdateChangedHandler(CompetitionData data)
    {
        // Events for other competitions, null data, or arriving before creation are ignored.
        if (_competition == null || data == null || _competition.TimerId != data.TimerId || !IsCreated)
        {
            return;
        }
        // The kingdom battle competition is used when present; otherwise the competition from
        // AllianceBattleHelper.GetCustom for the event data is used.
        _competition = CoreBase.Game.CompetitionsManager.KingdomBattleCompetition ?? AllianceBattleHelper.GetCustom(data).Competition;

        // Visible only when the data exists, presents remain unreceived and non-empty, and the
        // event's status is not WarFinished.
        Visible = !(_competition == null || _competition.ReceivedPresents) 
                  && _competition.Presents.Count > 0 
                  && data.CompetitionStatus != CompetitionStatus.WarFinished;
        Parent.Update();
    }
}
