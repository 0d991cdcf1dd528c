/*
 * Builds unit content on the EmptyControlWithBackground prefab. It adds an 11-unit border before
 * the scroll and 7-high spacers inside it and in the given layout, and chooses the characteristics
 * block by unit type.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;
namespace Veltelix
{
	public class CommonUnitContent : global::CommonUnitContent
	{
		public CommonUnitContent() : base("EmptyControlWithBackground")
		{

		}
		protected override void BeforeScrollSpacing()
		{
			this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
		}

		protected override void UnitDescriptionSpacing()
		{
			_scroll.AddChild<SpacingControl>(new SpacingControl(0, 7));
		}
		protected override void AfterBarrackTrainingSpacing()
		{
			_scroll.AddChild<SpacingControl>(new SpacingControl(0, 7));
		}

		/// <summary>
		/// Always true here, whatever the unit.
		/// </summary>
		protected override bool CheckRequirementsForUnit()
		{
			return true;
		}

		protected override void AddUnitBlocks(UnitType unitType)
		{
			// Scouts get their own block; every other type uses the generic block with the barrack
			// characteristics prefab.
			if (unitType == UnitType.Scout)
			{
				_scroll.AddChild<BarrackScoutCharacteristicsBlock>(new BarrackScoutCharacteristicsBlock());
			}
			else
				_scroll.AddChild<BarrackCharacteristicsBlock>(new BarrackCharacteristicsBlock("BuildingsPanel/Barrack/Unit/BarrackUnitCharacteristicsBlock"));
		}
		protected override void AddScrollSpacing(DynamicControl layout)
		{
			layout.AddChild<SpacingControl>(new SpacingControl(0, 7));
		}
	}
}
