/*
 * Shows one march in the progress list, taking its timer, label, button text and highlight from
 * the march data and, for assault-linked marches, from the city's assault records. UpdateData
 * recomputes all of these in the constructor, on each Update call and on every assault add, update
 * or delete event. Finish is overridden, so reaching zero neither cleans up nor raises Finished;
 * Clean must be called to drop the subscriptions.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Server;
using System;

public class MarchProgressItem : ProgressItem
{
    public MarchBaseData QueueData { get; private set; }

    private readonly Property<bool> _privateAdditionalBrightVisibleProperty = new Property<bool>();
    public EZData.Property<bool> AdditionalBrightVisibleProperty { get { return _privateAdditionalBrightVisibleProperty; } }
    public bool AdditionalBrightVisible { get { return AdditionalBrightVisibleProperty.GetValue(); } set { AdditionalBrightVisibleProperty.SetValue(value); } }

    private readonly Property<string> _privateButtonNameProperty = new Property<string>();
    public EZData.Property<string> ButtonNameProperty { get { return _privateButtonNameProperty; } }
    public string ButtonName { get { return ButtonNameProperty.GetValue(); } set { ButtonNameProperty.SetValue(value); } }

    private readonly Property<bool> _privateIsReverseProperty = new Property<bool>();
    public EZData.Property<bool> IsReverseProperty { get { return _privateIsReverseProperty; } }
    public bool IsReverse { get { return IsReverseProperty.GetValue(); } set { IsReverseProperty.SetValue(value); } }

    /// <summary>
    /// Passes null to the base, so TimerData starts empty; UpdateData at the end of this
    /// constructor sets it.
    /// </summary>
    public MarchProgressItem(MarchData data) : base(null)
    {
        QueueData = data;
        // Only assault-linked marches subscribe, because only their timer and highlight depend on
        // assault records.
        if (!string.IsNullOrEmpty(data.AssaultId))
        {
            CoreBase.Game.AssaultManager.AssaultAdd += AssaultAddHandler;
            CoreBase.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
            CoreBase.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;
        }
        UpdateData();
    }

    public override void Clean()
    {
        base.Clean();
        // Unsubscribes without checking; removing a handler that was never added leaves a C# event
        // unchanged.
        CoreBase.Game.AssaultManager.AssaultAdd -= AssaultAddHandler;
        CoreBase.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
        CoreBase.Game.AssaultManager.AssaultDelete -= AssaultDeleteHandler;
    }

    public override void Accelerate()
    {
        if (QueueData.Direction == MarchDirection.ShelterAttack || QueueData.Type == MarchType.DragonRaid)
        {
            AssaultData assaultData = GetAssaultData();
            if (assaultData != null)
                PanelManager.OpenAssaultInfo(assaultData);
            return;
        }
        PanelManager.ShowMarchSpeedup(QueueData.CityId, QueueData.TimerKey);
    }

    /// <summary>
    /// Left empty, so a finished march keeps its frame subscription, and the frame handler calls
    /// this on every frame while the remaining time is zero or less.
    /// </summary>
    protected override void Finish()
    {
    }

    public override void Update()
    {
        base.Update();
        UpdateData();
    }

    private void UpdateData()
    {
        TimerData = GetTimerData();
        IsReverse = QueueData.Direction == MarchDirection.Return;
        // Directions that no case below matches leave the label empty.
        string name = string.Empty;
        switch (QueueData.Direction)
        {
            case MarchDirection.ShelterAttack:
                name = Language.City_Dialog.OnslaughtStartsIn;
                break;
            case MarchDirection.Incoming:
                name = Language.City_Dialog.MarchIsPerformed;
                break;
            case MarchDirection.Outgoing:
                name = Language.City_Dialog.MarchIsPerformed;
                break;
            case MarchDirection.Return:
                switch (QueueData.Type)
                {
                    case MarchType.WarriorsReinforcements:
                        name = Language.CommandCenter_MarchMoreDetailed_Screen.ReturnOfHero;
                        break;
                    case MarchType.ShamanReinforcements:
                        name = Language.Advisor.ShamanReturnScreen;
                        break;
                    default:
                        name = Language.City_Dialog.TroopReturns;
                        break;
                }
                break;
        }
        ActionName = name;
        // Uses the same test as Accelerate, so the button text matches what a tap does.
        ButtonName = (QueueData.Direction == MarchDirection.ShelterAttack || QueueData.Type == MarchType.DragonRaid) ? Language.Common.Info : Language.Common.SpeedUp;
        // Highlights assault-linked marches only while they are not returning.
        AdditionalBrightVisible = !string.IsNullOrEmpty(QueueData.AssaultId) && !(QueueData.Direction == MarchDirection.Return);
    }

    public override void IconClick()
    {
        // Dragon marches that are not returning also open assault info here, while Accelerate
        // sends them to the march speedup.
        if (QueueData.Direction == MarchDirection.ShelterAttack || QueueData.Type == MarchType.DragonRaid || (QueueData.Type == MarchType.Dragon && QueueData.Direction != MarchDirection.Return))
        {
            AssaultData assaultData = GetAssaultData();
            if (assaultData != null)
                PanelManager.OpenAssaultInfo(assaultData);
            return;
        }
        PanelManager.OpenMarchPanel();
    }

    private TimerData GetTimerData()
    {
        // Only a monster raid linked to an assault takes the assault's timer; every other march,
        // and a raid whose assault is not found, uses its own data.
        if (string.IsNullOrEmpty(QueueData.AssaultId))
            return QueueData;

        if (QueueData.Type != MarchType.MonsterRaid)
            return QueueData;

        AssaultData assaultData = GetAssaultData();
        return (assaultData != null) ? assaultData : QueueData;
    }

    private AssaultData GetAssaultData()
    {
        AssaultData assault;
        CityData city = CoreBase.Game.User.GetCity(QueueData.CityId);
        // Returns null when the city's assault table has no entry for this id; the city itself is
        // expected to exist.
        return (city.Assault.TryGetValue(QueueData.AssaultId, out assault)) ? assault : null;
    }

    /// <summary>
    /// All three handlers ignore their argument and recompute everything from the current data.
    /// </summary>
    private void AssaultAddHandler(List<AssaultData> v)
    {
        UpdateData();
    }

    private void AssaultUpdateHandler(AssaultData v)
    {
        UpdateData();
    }

    private void AssaultDeleteHandler(string v)
    {
        UpdateData();
    }
}
