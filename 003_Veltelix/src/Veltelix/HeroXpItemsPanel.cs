/*
 * Rebuilds the hero XP item list, sorted by descending Value, only when the best-fit item for the
 * XP still needed to reach the next level changes. It also supplies a validator that decides
 * through callbacks whether an item may be used, bought, or bought and used. The validator checks
 * VIP level, spell-power purchase availability, whether a next hero level exists, and VIP status.
 * Some checks open dialogs, and the button pressed decides the result. Buy-and-use runs use
 * validation first and runs buy validation only if that passes.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    public class HeroXpItemsPanel : global::HeroXpItemsPanel
    {
        protected override void FillList()
        {
            // The item list is fetched lazily on the first fill and reused on later fills.
            if (_itemList == null) _itemList = GetXpItems();
            // Remaining XP is the next level's threshold minus current XP; e.g. threshold 1000 and
            // Xp 750 give 250.
            var remainingXp = HumanProvider.GetXpForLevel(HumanProvider.Level + 1);
            remainingXp -= HumanProvider.Xp;

            var suitableItem = DataHelper.FindSuitableItem(_itemList, remainingXp);
            // An unchanged suitable item means the list already on screen is current, so
            // rebuilding is skipped.
            if (_suitableItem == suitableItem) return;
            _suitableItem = suitableItem;

            _scroll.CleanChilds();
            // Sorting a copy leaves the order of _itemList untouched.
            var sortedList = new System.Collections.Generic.List<DictionaryInfo.Item>(_itemList);
            // Comparing item1 to item0 sorts in descending order, so the highest Value comes
            // first.
            sortedList.Sort((item0, item1) => item1.Value.CompareTo(item0.Value));
            foreach (var item in sortedList)
            {
                var container = new ResourceItem("GameItem");
                container.SetItem(item);
                container.UseClick += ItemOnUseClick;
                container.BuyAndUseOverrideCommand += ItemOnBuyAndUseClick;
                // A spacer goes before every container, including the first one.
                _scroll.AddChild<SpacingControl>(new SpacingControl(0, 3));
                _scroll.AddChild(container);
                container.LoadImage();
            }
            _scroll.Update();
        }
    }

    public class ItemActionValidator : IItemActionValidator
    {
        /// <summary>
        /// Stores the user's last answer to the max-VIP purchase confirmation for each item type; a
        /// missing key means the question was never answered.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<ItemType, bool> _showedValues = new System.Collections.Generic.Dictionary<ItemType, bool>(EnumComparer.ItemType);

        private bool? GetDialogShowedResult(ItemType type)
        {
            // Returns null when no answer is stored, which callers can tell apart from a stored
            // false.
            return _showedValues.ContainsKey(type) ? _showedValues[type] : (bool?)null;
        }

        private void SetDialogShowedResult(ItemType type, bool? value)
        {
            // Passing null forgets the stored answer instead of storing a value.
            if (value == null)
            {
                _showedValues.Remove(type);
            }
            else
            {
                _showedValues[type] = value.Value;
            }
        }

        public void ValidateUse(DictionaryInfo.Item item, ParameterHandler<bool> resultHandler)
        {
            switch (item.Type)
            {
                case ItemType.TownVip:
                    // A VIP item can be used only below the maximum VIP level; at the maximum, an
                    // alert opens and false is reported.
                    if (CoreBase.Game.User.VipStatusData.Id < DataHelper.GetMaxVipLevel())
                    {
                        resultHandler(true);
                    }
                    else
                    {
                        PanelManager.OpenAlertDialog(Language.Message.Attention,
                            Language.Vip_Dialog.YouReachedMaximumVIPlevelYouCannotApplyItem,
                             PanelManager.Back, Language.Common.Close);
                        resultHandler(false);
                    }
                    break;
                case ItemType.EnergyBottle:
                    if (DataHelper.IsEnableBuySpellPower())
                    {
                        resultHandler(true);
                    }
                    else
                    {
                        PanelManager.Instance.OpenPanel(
                            IoCSetup.ResolveType<HeroFillEnergyAlertDialog>());
                        resultHandler(false);
                    }
                    break;
                case ItemType.HeroXp:
                    var city = CoreBase.Game.User.CurrentCity;
                    DictionaryInfo.HeroLevel nextLevel;
                    // A hero XP item is allowed only if the dictionary has an entry for the hero's
                    // level plus one.
                    if (CoreBase.Game.Dictionary.HeroLevels.TryGetValue(city.Hero.Level + 1, out nextLevel))
                    {
                        resultHandler(true);
                    }
                    else
                    {
                        PanelManager.Instance.OpenPanel(
                            IoCSetup.ResolveType<HeroAddExpAlertDialog>());
                        resultHandler(false);
                    }
                    break;
                case ItemType.TownJob:
                    if (CoreBase.Game.User.VipStatus == VipStatusType.Active)
                    {
                        resultHandler(true);
                        break;
                    }

                    // With VIP inactive, the user still chooses: Yes reports true and No reports
                    // false, and either choice closes the dialog first.
                    PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.UpdatingEliteJobsNotWorkVipStatusInactive, () =>
                    {
                        PanelManager.Back();
                        resultHandler(true);
                    }, Language.Common.Yes, () =>
                    {
                        PanelManager.Back();
                        resultHandler(false);
                    }, Language.Common.Noo);
                    break;
                default:
                    resultHandler(true);
                    break;
            }
        }

        public void ValidateBuy(DictionaryInfo.Item item, ParameterHandler<bool> resultHandler)
        {
            if (item.Type == ItemType.TownVip)
            {
                if (CoreBase.Game.User.VipStatusData.Id == DataHelper.GetMaxVipLevel())
                {
                    // The confirmation shows unless the stored answer is true, so an earlier No or
                    // no answer asks again.
                    if (GetDialogShowedResult(item.Type) != true)
                    {
                        PanelManager.OpenAlertDialog(Language.Message.Attention,
                            Language.Vip_Dialog.YouHaveMaximumVIPLevelAreYouSureWhatBuyItem,
                            () =>
                            {
                                CompleteValidateBuyingDialog(item.Type, resultHandler, true);
                            }, Language.Common.Yes,
                            () =>
                            {
                                CompleteValidateBuyingDialog(item.Type, resultHandler, false);
                            }, Language.Common.Noo);
                        // Returning here keeps resultHandler from being called twice; the dialog
                        // callbacks report the result later.
                        return;
                    }
                }
            }
            resultHandler(true);
        }

        public void ValidateBuyAndUse(DictionaryInfo.Item item, ParameterHandler<bool> resultHandler)
        {
            // Buy validation starts only from the use callback after a true result, so any use
            // dialog finishes before a buy dialog can open.
            ValidateUse(item, result =>
            {
                if (!result)
                {
                    resultHandler(false);
                    return;
                }
                ValidateBuy(item, resultHandler);
            });
        }

        private void CompleteValidateBuyingDialog(ItemType type, ParameterHandler<bool> resultHandler, bool result)
        {
            // Closes the dialog, records the answer so a Yes is not asked again, then reports it.
            PanelManager.Back();
            SetDialogShowedResult(type, result);
            resultHandler(result);
        }
    }
}
