/*
 * Binds a checkpoint marker template to two observable values, IsCurrent and ScrollValue. Each is
 * exposed both as a Property for data binding and as a plain get/set wrapper.
 */
using UnityEngine;
using EZData;

namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements
{
    public class CompetitionCheckPointBlcok : DynamicControl
    {

        public CompetitionCheckPointBlcok()
            : base("Competitions/Achievements/CompetitionCheckPointBlcok")
        {

        }
        
        private readonly Property<bool> _privateIsCurrentProperty = new Property<bool>();
        public Property<bool> IsCurrentProperty { get { return _privateIsCurrentProperty; } }
        
        public bool IsCurrent
        {
            get { return IsCurrentProperty.GetValue(); }
            set { IsCurrentProperty.SetValue(value); }
        }
        
        /// <summary>
        /// The float defaults to 0 until ScrollValue is set, and every set goes through the
        /// Property so bound views see the change.
        /// </summary>
        private readonly Property<float> _privateScrollValueProperty = new Property<float>();
        public Property<float> ScrollValueProperty { get { return _privateScrollValueProperty; } }
        
        public float ScrollValue
        {
            get { return ScrollValueProperty.GetValue(); }
            set { ScrollValueProperty.SetValue(value); }
        }

    }
}
