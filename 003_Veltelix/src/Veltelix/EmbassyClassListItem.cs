/*
 * Embassy reinforcement list item that lines up its value texts just to the right of the widest
 * label. After the base builds the controls, CreateControls reads the widths of the might, unit
 * and name label widgets and stores the derived positions in six Vector3 properties, three for the
 * regular texts and three for the W variants. Each property pairs an EZData Property object, which
 * can be bound, with a plain getter and setter that go through that object.
 */
using System;
using Data;
using EZData;
using UnityEngine;

namespace Veltelix
{
    public class EmbassyClassListItem : global::EmbassyClassListItem 
    {
        #region Property

        /// <summary>
        /// Backing Property objects are created once per item, and the public wrappers below read
        /// and write only through them. A value set in code therefore lands in the same object that
        /// is exposed for binding.
        /// </summary>
        private readonly Property<Vector3> _privateNamePosProperty = new Property<Vector3>();
        private readonly Property<Vector3> _privateNamePosWProperty = new Property<Vector3>();
        private readonly Property<Vector3> _privateUnitsPosProperty = new Property<Vector3>();
        private readonly Property<Vector3> _privateUnitsPosWProperty = new Property<Vector3>();
        private readonly Property<Vector3> _privateMightPosProperty = new Property<Vector3>();
        private readonly Property<Vector3> _privateMightPosWProperty = new Property<Vector3>();

        public Property<Vector3> NamePosProperty { get { return _privateNamePosProperty; } }
        public Vector3 NamePos 
        { 
            get
            {
                return NamePosProperty.GetValue();
            }
            set
            {
                NamePosProperty.SetValue(value);
            }
        }

        public Property<Vector3> NamePosWProperty { get { return _privateNamePosWProperty; } }
        public Vector3 NamePosW 
        { 
            get
            {
                return NamePosWProperty.GetValue();
            }
            set
            {
                NamePosWProperty.SetValue(value);
            }
        }

        public Property<Vector3> UnitsPosProperty { get { return _privateUnitsPosProperty; } }
        public Vector3 UnitsPos 
        { 
            get
            {
                return UnitsPosProperty.GetValue();
            }
            set
            {
                UnitsPosProperty.SetValue(value);
            }
        }

        public Property<Vector3> UnitsPosWProperty { get { return _privateUnitsPosWProperty; } }
        public Vector3 UnitsPosW 
        { 
            get
            {
                return UnitsPosWProperty.GetValue();
            }
            set
            {
                UnitsPosWProperty.SetValue(value);
            }
        }

        public Property<Vector3> MightPosProperty { get { return _privateMightPosProperty; } }
        public Vector3 MightPos 
        { 
            get
            {
                return MightPosProperty.GetValue();
            }
            set
            {
                MightPosProperty.SetValue(value);
            }
        }

        public Property<Vector3> MightPosWProperty { get { return _privateMightPosWProperty; } }
        public Vector3 MightPosW 
        { 
            get
            {
                return MightPosWProperty.GetValue();
            }
            set
            {
                MightPosWProperty.SetValue(value);
            }
        }
        #endregion

        #region Constructors

        public EmbassyClassListItem(ReinforceData defence, bool isWonder = false) : base(defence, isWonder)
        {
        }

        #endregion

        protected override void CreateControls()
        {
            base.CreateControls();
            // The prefab must contain the three label children at these paths: Transform.Find
            // returns null for a missing child, and the GetComponent call then throws.
            var mightWidth = ContentTransform.Find("Background/Building/TextContent/left/MigthText").GetComponent<UIWidget>().width;
            var unitWidth = ContentTransform.Find("Background/Building/TextContent/left/UnitText").GetComponent<UIWidget>().width;
            var nameWidth = ContentTransform.Find("Background/Building/TextContent/left/NameText").GetComponent<UIWidget>().width;
            var maxTextWidth = Math.Max(mightWidth, unitWidth);

            // For a wonder the name label width is left out, so a long name does not push the
            // value texts to the right.
            if (!IsWonder)
            {
                maxTextWidth = Math.Max(nameWidth, maxTextWidth);
            }

            // Both x values follow the widest label. With widths might 80, unit 120 and name 150,
            // and no wonder, max is 150, so xPos is 2 and xPosWhite is 9; for a wonder, max is
            // 120, giving -28 and -21.
            var xPos = -177 + maxTextWidth + 29;
            var xPosWhite = -170 + maxTextWidth + 29;

            MightPos = new Vector3(xPos, 93);
            UnitsPos = new Vector3(xPos, 115);
            NamePos = new Vector3(xPos, 137);

            MightPosW = new Vector3(xPosWhite, 105);
            UnitsPosW = new Vector3(xPosWhite, 73);
            // The W name position is fixed and does not depend on any label width.
            NamePosW = new Vector3(-170, 158);
        }

    }
}
