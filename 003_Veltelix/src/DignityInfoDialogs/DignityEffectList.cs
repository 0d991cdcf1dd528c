/*
 * Lists the bonuses of the dignity whose id is stored under "dignityId" in the panel data, adding
 * one DignityEffectItem per bonus into the "childs" transform. An id missing from EffectDignities
 * leaves the list empty.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace DignityInfoDialogs
{
	public class DignityEffectList : DynamicControl
	{
		private readonly bool _withColor;

		public override UnityEngine.Transform ContentTransform => Find("childs");

		public DignityEffectList(bool withColor)
			: base("Competitions/ThroneBattle/KingdomDignityInfo/DignityEffectList")
		{
			_withColor = withColor;
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			int dignityId = base.Data.Get<int>("dignityId");
			DictionaryInfo.EffectDignity value;
			if (!CoreBase.Game.Dictionary.EffectDignities.TryGetValue(dignityId, out value))
			{
				return;
			}
			for (int i = 0; i < value.Bonuses.Count; i++)
			{
				AddChild<DignityEffectItem>(new DignityEffectItem(value.Bonuses[i], _withColor));
				// Spacing goes only between items, so three bonuses give two AddSpacing calls; the
				// base version adds nothing.
				if (i < value.Bonuses.Count - 1)
				{
					AddSpacing();
				}
			}
		}

		protected virtual void AddSpacing()
		{
		}
	}
}
