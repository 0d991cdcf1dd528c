/*
 * Lists effect dignities for the throne kingdom, either read-only with each title's server entry
 * or, in selection mode, as choices for a target. CreateControls builds the info header and the
 * scroll, subscribes to DignitiesLoaded, and then requests the dignities for
 * DataHelper.ThroneKingdomPoint. DignitiesLoadedHandler rebuilds the rows on each reply, and Clean
 * removes the subscription. In selection mode, picking a row opens a confirmation alert whose
 * confirm sends the assignment to the server. ThroneDignityTabInfo is the header control, and the
 * list sets its Info text.
 */
using EZData;
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;

public class ThroneDignityListContent : DynamicControl
{
    private Scroll _scroll;
    private NoBlock _noBlock;
    /// <summary>
    /// Fixed at construction; true gives selectable rows and an empty-state message, false gives a
    /// read-only list.
    /// </summary>
    private readonly bool _isSelection;
    private ThroneDignityTabInfo _infoControl;

    public ThroneDignityListContent(bool isSelection = false) : base()
    {
        IsFlexibleHeight = true;
        _isSelection = isSelection;
    }

    public override void Clean()
    {
        CoreBase.Server.Dignity.DignitiesLoaded -= DignitiesLoadedHandler;
        base.Clean();
    }

    protected virtual void AddTopSpacing()
    {
        this.AddChild(new VBorderSpacingControl(5));
    }

    protected virtual void AddBottomSpacing()
    {
        this.AddChild(new VBorderSpacingControl(12));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _infoControl = IoCSetup.Resolve<ThroneDignityTabInfo>();
        _infoControl.Info = _isSelection
            ? Language.EmperorKingdom.SelectKingdomTitle
            : Language.EmperorKingdom.Decrees_Tab_Text;
        this.AddChild(_infoControl);

        AddTopSpacing();
        this.AddChild(_scroll = new Scroll());
        AddBottomSpacing();

        // The handler is subscribed before the request is sent, so a reply raised even during the
        // call still reaches it.
        CoreBase.Server.Dignity.DignitiesLoaded += DignitiesLoadedHandler;
        CoreBase.Server.Dignity.RequestDignities(_isSelection, DataHelper.ThroneKingdomPoint,
            LocationType.CaptureAKingdom);
    }

    private void DignitiesLoadedHandler(EffectDignitiesEventData data)
    {
        if (_scroll != null)
            _scroll.CleanChilds();

        if (_isSelection)
        {
            // An empty selection reply hides the header and shows a single NoBlock message; the
            // scroll field is set to null so that a later non-empty reply adds a fresh scroll.
            if (data.List.Count == 0)
            {
                if (_scroll != null)
                {
                    _scroll.Clean();
                    _scroll = null;
                }

                _infoControl.Visible = false;
                if (_noBlock == null)
                {
                    this.AddChild(_noBlock = new NoBlock(
                        Language.PlaceOfPower_Title_Dialog.YouHaveAlreadyAssignedAllAvailableTitles));
                }

                _noBlock.IsFlexibleHeight = true;
            }
            else
            {
                // Entries exist again, so the empty-state block is cleaned and dropped and the
                // header is shown.
                if (_noBlock != null)
                {
                    _noBlock.Clean();
                    _noBlock = null;
                }

                _infoControl.Visible = true;
                if (_scroll == null)
                {
                    this.AddChild(_scroll = new Scroll());
                }
            }

            // Rows follow the reply's order, and each one is looked up by id in the dictionary's
            // EffectDignities; an empty reply adds nothing, so the null scroll is not used.
            foreach (var effectDignity in data.List)
            {
                var item = IoCSetup.Resolve<ThroneDignityItem>(CoreBase.Game.Dictionary.EffectDignities[effectDignity.Id], null, true);
                item.OnSelect += ItemSelectHandler;
                _scroll.AddChild(item);
            }
        }
        else
        {
            // Read-only rows also receive the server entry and are built as not selectable.
            foreach (var effectDignity in data.List)
                _scroll.AddChild(
                    IoCSetup.Resolve<ThroneDignityItem>(CoreBase.Game.Dictionary.EffectDignities[effectDignity.Id], effectDignity,
                        false));
        }

        Update();
    }

    private void ItemSelectHandler(int dignityId)
    {
        EffectDignityTarget target = Data.Get<EffectDignityTarget>("target");
        // A target that already has a dignity just goes back.
        if (target.HasDignity())
        {
            PanelManager.Back();
            return;
        }

        // Confirming sends the assignment for the throne kingdom point, plays one sound and goes
        // back twice; cancelling goes back once.
        PanelManager.OpenEffectDignityAlert(target, dignityId, () =>
        {
            CoreBase.Server.Dignity.SetDignity(
                target.GetTargetId(),
                dignityId,
                DataHelper.ThroneKingdomPoint,
                LocationType.CaptureAKingdom);
            EffectDignity effectDignity;
            if (CoreBase.Game.Dictionary.EffectDignities.TryGetValue(dignityId, out effectDignity))
            {
                // The loop returns on its first pass, so only the first bonus decides the sound;
                // with no bonuses nothing plays and the panels stay open.
                foreach (EffectBonus bonus in effectDignity.Bonuses)
                {
                    SoundManager.Instance.PlaySoundByName(
                        !DataHelper.GetValueInfoForEffectBonus(bonus.Effect).IsPositive
                            ? "negative_repute"
                            : "positive_repute");

                    PanelManager.Back();
                    PanelManager.Back();
                    return;
                }
            }
        }, PanelManager.Back);
    }
}

/// <summary>
/// Header bound to the WorldThrone/ThroneDignityTabInfo prefab; Info reads and writes its bindable
/// string property.
/// </summary>
public class ThroneDignityTabInfo : DynamicControl
{
    private readonly Property<string> _privateInfoProperty = new Property<string>();

    public ThroneDignityTabInfo() : base("WorldThrone/ThroneDignityTabInfo")
    {
    }

    public Property<string> InfoProperty
    {
        get { return _privateInfoProperty; }
    }

    public string Info
    {
        get { return InfoProperty.GetValue(); }
        set { InfoProperty.SetValue(value); }
    }
}
