/*
 * Supplies the quest list panel's layout pieces: fixed top, recommended and bottom border spacers,
 * a category header for the recommended quest when one exists, the completed and recommended icon
 * names, a per-category icon name map and an item spacing of 8.
 */
using System.Collections.Generic;
using DictionaryInfo;
using Veltelix;
using JetBrains.Annotations;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;


namespace Veltelix
{
    [PublicAPI]
    public class QuestListPanelHelper : IQuestListPanelHelper
    {
        private const string _completedIconName = "icon_48_vipolnzadania";

        private const string _recommendedIconName = "icon_47_recozadania";

        /// <summary>
        /// Uses EnumComparer.QuestCategory as the key comparer. Undefined maps to an empty name, so
        /// a lookup for it succeeds but names no icon.
        /// </summary>
        private readonly Dictionary<QuestCategory, string> _categoryIconNames = new Dictionary<QuestCategory, string>(EnumComparer.QuestCategory)
        {
            { QuestCategory.Battle, "icon_51_voenzadania" },
            { QuestCategory.Construct, "icon_31_build" },
            { QuestCategory.Craft, "icon_49_craft" },
            { QuestCategory.Other, "icon_50_obshie" },
            { QuestCategory.Production, "icon_62_virabotka" },
            { QuestCategory.Research, "icon_46_znania" },
            { QuestCategory.Train, "icon_16_number_of_units_in_training" },
            { QuestCategory.Undefined, string.Empty },
        };


        public void AddTopBorder(DynamicControl layout)
        {
            layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(21));
        }

        /// <summary>
        /// Adds the header and an 8-unit spacer only when a recommended quest exists; otherwise
        /// nothing is added.
        /// </summary>
        public void AddRecommendedQuest(DynamicControl layout)
        {
            if (CoreBase.Game.User.Quests.Recommended != null)
            {
                layout.AddChild<QuestListCategory>(new QuestListCategory(Language.Quests_Dialog.Recommended, _recommendedIconName));
                layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8));
            }
        }

        /// <summary>
        /// Returns the spacer it adds so the caller can keep a reference to it.
        /// </summary>
        public DynamicControl AddRecommendedSeparator(DynamicControl layout)
        {
            return layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8));
        }

        public void AddBottomBorder(DynamicControl layout)
        {
            layout.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(10));
        }

        public string completedIconName
        {
            get
            {
                return _completedIconName;
            }
        }

        public Dictionary<QuestCategory, string> categoryIconNames
        {
            get
            {
                return _categoryIconNames;
            }
        }

        /// <summary>
        /// Always 8; QuestListPanel uses it for the spacer under the completed category header.
        /// </summary>
        public int spaceBetweenItems
        {
            get
            {
                return 8;
            }
        }
    }
}
