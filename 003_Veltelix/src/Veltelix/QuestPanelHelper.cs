/*
 * Adds the quest panel's fixed pieces to a given layout: an 11-unit top border, a 12-unit bottom
 * border, a QuestDescriptionBlock and a 16-unit vertical spacer. Each call appends a new control,
 * so calling a method twice adds its control twice.
 */
using JetBrains.Annotations;
using UnityEngine;


namespace Veltelix
{
    [PublicAPI]
    public class QuestPanelHelper : IQuestPanelHelper
    {
        public void AddTopBorder(DynamicControl layout)
        {
            layout.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
        }

        public void AddBottomBorder(DynamicControl layout)
        {
            layout.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
        }

        public void AddDescription(DynamicControl layout)
        {
            layout.AddChild<QuestDescriptionBlock>(new QuestDescriptionBlock());
        }

        public void AddSpacing(DynamicControl layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(0, 16));
        }
    }
}
