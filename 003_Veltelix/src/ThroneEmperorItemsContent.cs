/*
 * Shows the emperor's present armor set and lets a winning player claim one piece. CreateControls
 * asks the server for the armor list and subscribes to its reply. The reply handler stores the
 * data in Data, builds the armor grid, and adds a take button only when CanTakeArmor allows.
 * Clicking an armor opens an information dialog whose select callback marks that element as
 * chosen. The take button then sends the claim and listens for both the waiting and armor-changed
 * events; an error or the arrival of the chosen armor removes both subscriptions.
 */
using System.Collections.Generic;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using Server;

/// <summary>
/// Вкладка с набором артефактов в окне правителя
/// </summary>
public class ThroneEmperorItemsContent : DynamicControl
{
    /// <summary>
    /// Виджет кнопки "Забрать подарок"
    /// </summary>
    private ThroneEmperorGetItemButton _getItemBlock;

    /// <summary>
    /// Контейнер подарков
    /// </summary>
    private ThroneEmperorArmorsContent _armorContent;

    /// <summary>
    /// Можена ли забрать артефакт
    /// </summary>
    private bool _canTakeArmor;

    /// <summary>
    /// Изменение видимости полной рамки
    /// </summary>
    public event ParameterHandler<bool> ChangeVisibleFullBorder;

    /// <summary>
    /// Победитель ли
    /// </summary>
    private bool _isWinner;
    public ThroneEmperorItemsContent() : base("EmptyControl")
    {
        _layoutType = LayoutType.Vertical;
    }

    protected override void CreateControls()
    {
        IsFlexibleHeight = IsFlexibleWidth = true;
        base.CreateControls();

        _isWinner = Data.Get<bool>("isWinner");
        // Winners request with competition id 0; everyone else requests the current throne battle
        // competition.
        int competitionId = _isWinner ? 0 : CoreBase.Game.CompetitionsManager.ThroneBattleCompetitionId;
        CoreBase.Server.ThronePlugin.RequestEmperorPresentArmors(DataHelper.ThroneKingdomPoint, LocationType.ThroneKingdom, competitionId);
        CoreBase.Server.ThronePlugin.EmperorPresentArmors += EmperorPresentArmorsHandler;
    }

    private void EmperorPresentArmorsHandler(Data.EmperorPresentArmorsData armors)
    {
        Data.Set("armors", armors);
        // Computed only after the armors are stored, because CanTakeArmor reads them back from
        // Data.
        _canTakeArmor = CanTakeArmor();
        Data.Set("canTakeArmor", _canTakeArmor);

        _armorContent = AddChild(IoCSetup.Resolve<ThroneEmperorArmorsContent>());
        
        AddChild(IoCSetup.Resolve<SpacingControl>(1, 100));

        if(_canTakeArmor)
        {
            _getItemBlock = AddChild(IoCSetup.Resolve<ThroneEmperorGetItemButton>());
            _getItemBlock.Clicked += GetItemClickedHandler;
        }

        if (ChangeVisibleFullBorder != null)
        {
            // Listeners receive the inverse: a full border is asked for when nothing can be taken.
            ChangeVisibleFullBorder(!_canTakeArmor);
        }

        _armorContent.OnArmorItemClick += OnArmorItemClickHandler;
        ParentPanel.Update();
    }

    protected void GetItemClickedHandler()
    {
        // With no armor chosen through the dialog, the click does nothing.
        if (_selectedArmorElement != null)
        {
            CoreBase.Server.ThronePlugin.TakeEmperorPresentArmor(_selectedArmorElement.ArmorData.ArmorId, DataHelper.ThroneKingdomPoint, LocationType.ThroneKingdom);

            _selectedArmorElement.Selected = true;
            Server.BasePlugin.Waiting += WaitCommandHandler;
            CoreBase.Game.CraftManager.ArmorChanged += AddArmorHandler;

        }
    }

    private void WaitCommandHandler(string message, CommandWaitingType command, int error)
    {
        // Only error notifications matter here; other waiting states leave both subscriptions in
        // place.
        if (command != CommandWaitingType.Error)
        {
            return;
        }

        Server.BasePlugin.Waiting -= WaitCommandHandler;
        CoreBase.Game.CraftManager.ArmorChanged -= AddArmorHandler;
    }

    private void AddArmorHandler(UpdateTypes type, Data.ArmorData data)
    {
        if (type != UpdateTypes.Add)
        {
            return;
        }

        // Additions of other armors are ignored, so the listeners stay until the chosen piece
        // arrives.
        if (data.Id != _selectedArmorElement.ArmorData.ArmorId)
        {
            return;
        }

        CoreBase.Game.CraftManager.ArmorChanged -= AddArmorHandler;
        Server.BasePlugin.Waiting -= WaitCommandHandler;

        // Marks the piece taken and turns taking off. UpdateCaption refreshes the grid caption,
        // and the border event reports true so the full border shows.
        _selectedArmorElement.ArmorData.IsTaken = true;
        _canTakeArmor = false;
        Data.Set("canTakeArmor", _canTakeArmor);
        _armorContent.UpdateCaption();

        if(ChangeVisibleFullBorder != null)
        {
            ChangeVisibleFullBorder(true);
        }
    }

    /// <summary>
    /// Текущий виджет, с информацией о котором открыто окно.
    /// </summary>
    private ThroneEmperorArmorElement _currentArmorElement;

    protected void OnArmorItemClickHandler(ThroneEmperorArmorElement armorElement)
    {
        // Remembered so that SelectArmor, called back from the dialog, knows which element was
        // opened.
        _currentArmorElement = armorElement;
        PanelData data = new PanelData();
        data.Set("armor", armorElement.ArmorData);
        data.Set("canObtainArmor", _canTakeArmor);
        data.Set("selectCallback", new EmptyHandler(SelectArmor));
        PanelManager.Instance.OpenPanel(typeof(ThroneEmperorArmorInformationDialog), data);
    }

    /// <summary>
    /// Выбранный артефакт
    /// </summary>
    private ThroneEmperorArmorElement _selectedArmorElement;

    protected void SelectArmor()
    {
        if(_currentArmorElement == null)
        {
            return;
        }
        // Only one element stays selected: the previous choice is cleared before the new one is
        // marked.
        if(_selectedArmorElement != null)
        {
            _selectedArmorElement.Selected = false;
            _selectedArmorElement.Obtained = false;
        }
        _selectedArmorElement = _currentArmorElement;
        _selectedArmorElement.Selected = true;
        _selectedArmorElement.Obtained = true;
        // This depends on _getItemBlock, which the reply handler creates only when taking was
        // allowed at that time.
        _getItemBlock.CanTakeItem = true;

        // Closes the information dialog once the choice is made.
        PanelManager.Back();
    }

    /// <summary>
    /// Можено ли забрать сет артефактов
    /// </summary>
    public bool CanTakeArmor()
    {
        // For example, a winner whose set has no taken piece gets true. A single taken piece
        // anywhere in the list, or no stored reply yet, gives false.
        if(!_isWinner)
        {
            return false;
        }

        Data.EmperorPresentArmorsData emperorArmors = Data.Get<Data.EmperorPresentArmorsData>("armors");

        if (emperorArmors == null)
        {
            return false;
        }

        foreach (Data.EmperorPresentArmorData item in emperorArmors.Presents.List)
        {
            if (item.IsTaken)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Освобождаем ресурсы.
    /// </summary>
    public override void Clean()
    {
        // The button and grid exist only after a reply, so they are checked before unsubscribing.
        if(_getItemBlock != null)
        {
            _getItemBlock.Clicked -= GetItemClickedHandler;
        }    

        if (_armorContent != null)
        {
            _armorContent.OnArmorItemClick -= OnArmorItemClickHandler;
        }

        base.Clean();
        CoreBase.Server.ThronePlugin.EmperorPresentArmors -= EmperorPresentArmorsHandler;
        CoreBase.Game.CraftManager.ArmorChanged -= AddArmorHandler;
        Server.BasePlugin.Waiting -= WaitCommandHandler;
    }
}
