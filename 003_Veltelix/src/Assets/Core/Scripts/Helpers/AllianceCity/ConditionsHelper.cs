/*
 * Builds the price list for obtaining an alliance city and creates the UI condition controls that
 * show each price. GetSortedAllianceCityObtainVirtualPrices keeps item prices in dictionary order
 * and appends resource prices after them in the fixed ResourcesOrder, dropping prices of any other
 * type. The Create methods resolve a control of the requested type through IoCSetup and pass it an
 * icon, a label, the amount the given ILeaderStatistics holds and the required amount, with item
 * controls also receiving an optional info delegate. A null statistics object counts as holding 0
 * of everything.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Data;
using JetBrains.Annotations;
using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Core.Scripts.Helpers.AllianceCity
{
    public static class ConditionsHelper
    {
        /// <summary>
        /// Список указывает порядок выдачи склдадов при постройке Столицы
        /// </summary>
        private static readonly Dictionary<ResourceType, int> ResourcesOrder = new Dictionary<ResourceType, int>(EnumComparer.ResourceType)
        {
            {ResourceType.Food, 0},
            {ResourceType.Wood, 1},
            {ResourceType.Iron, 2},
            {ResourceType.Stone, 3},
            {ResourceType.Silver, 4}
        };

        /// <summary>
        /// The returned list holds items first, then resources; for prices Stone, Item, Food the
        /// result is Item, Food, Stone.
        /// </summary>
        public static List<DictionaryInfo.PriceBase> GetSortedAllianceCityObtainVirtualPrices()
        {
            var prices = CoreBase.Game.Dictionary.AllianceCity.Obtains.Virtual.Prices;
            // The capacities only presize the lists and do not limit how many prices fit.
            var items = new List<DictionaryInfo.PriceBase>(6);
            var resources = new List<DictionaryInfo.ResourcePrice>(5);

            for (var i = 0; i < prices.Count; i++)
            {
                var price = prices[i];

                switch (price.Type)
                {
                    // Артефакты храним в общем списке
                    case PriceType.Item:
                        items.Add(((DictionaryInfo.ItemPrice)price));
                        break;
                    // Ресурсы выносим в отдельный список, чтобы впоследствии отсортировать в определенном порядке
                    case PriceType.Resource:
                        resources.Add(((DictionaryInfo.ResourcePrice)price));
                        break;
                }
            }

            // The Dictionary indexer throws KeyNotFoundException for a resource type missing from
            // ResourcesOrder, and List.Sort is not stable, so two prices of the same type may swap
            // places.
            resources.Sort((a, b) => ResourcesOrder[a.ResourceType].CompareTo(ResourcesOrder[b.ResourceType]));

            for (var i = 0; i < resources.Count; i++)
            {
                items.Add(resources[i]);
            }

            return items;
        }

        /// <summary>
        /// The arguments go to Resolve in this order: sprite, label, owned count, required value,
        /// info delegate.
        /// </summary>
        public static T CreateItemConditonControl<T>(DictionaryInfo.ItemPrice itemPrice, ILeaderStatistics leaderStatistics) where T : AllianceCityConditionControl
        {
            return IoCSetup.Resolve<T>(
                ResourcesHelper.GetItemSprite(itemPrice.ItemId),
                GetItemLabel(itemPrice.ItemId),
                GetItemCount(itemPrice.ItemId, leaderStatistics),
                itemPrice.Value,
                GetItemInfo(itemPrice.ItemId));
        }

        /// <summary>
        /// Unlike the item version, no info delegate is passed, so Resolve receives four arguments.
        /// </summary>
        public static T CreateResourceConditonControl<T>(DictionaryInfo.ResourcePrice resourcePrice, ILeaderStatistics leaderStatistics) where T : AllianceCityConditionControl
        {
            return IoCSetup.Resolve<T>(
                GetResourceIcon(resourcePrice.ResourceType),
                GetResourceLabel(resourcePrice.ResourceType),
                GetResourceCount(resourcePrice.ResourceType, leaderStatistics),
                resourcePrice.Value);
        }

        #region Item

        private static string GetItemLabel(int itemId)
        {
            return LanguageHelper.PluralizeAllianceCityItem(itemId);
        }

        /// <summary>
        /// На данный момент вызывать информативное окно делегат может только для Свитка
        /// </summary>
        [CanBeNull] // can be null
        private static EmptyHandler GetItemInfo(int itemId)
        {
            // Only the act item gets an info delegate; every other item gets null.
            return itemId == Veltelix.Framework.Constants.AllianceCityActItemId
                ? (EmptyHandler)PanelManager.OpenScrollInfoDialog
                : null;
        }

        /// <summary>
        /// Returns 0 when no statistics object is given.
        /// </summary>
        public static long GetItemCount(int itemId, ILeaderStatistics leaderStatistics)
        {
            return leaderStatistics != null
                ? leaderStatistics.GetItemCount(itemId)
                : 0;
        }
        #endregion

        #region Resource

        /// <summary>
        /// Maps each resource type to a sprite name; types without a case get an empty string.
        /// </summary>
        private static string GetResourceIcon(ResourceType resourceType)
        {
            switch (resourceType)
            {
                case ResourceType.Food:
                {
                    return "resource_food";
                }
                case ResourceType.Wood:
                {
                    return "resource_wood";
                }
                case ResourceType.Iron:
                {
                    return "resource_iron";
                }
                case ResourceType.Stone:
                {
                    return "resource_stone";
                }
                case ResourceType.Silver:
                {
                    return "serebro";
                }
                default:
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Types without a case get an empty label.
        /// </summary>
        private static string GetResourceLabel(ResourceType resourceType)
        {
            switch (resourceType)
            {
                case ResourceType.Food:
                {
                    return Language.Common.Food;
                }
                case ResourceType.Wood:
                {
                    return Language.Common.Wood;
                }
                case ResourceType.Iron:
                {
                    return Language.Common.Metal;
                }
                case ResourceType.Stone:
                {
                    return Language.Common.Stone;
                }
                case ResourceType.Silver:
                {
                    return Language.Common.Silver;
                }
                default:
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Returns 0 when no statistics object is given.
        /// </summary>
        public static long GetResourceCount(ResourceType resourceType, ILeaderStatistics leaderStatistics)
        {
            return leaderStatistics != null
                ? leaderStatistics.GetResourceCount(resourceType)
                : 0;
        }
        #endregion
    }
}
