/*
 * Shows the icon and title of the dignity whose id is stored under "dignityId" in the panel data.
 * The title puts the dignity's localized name into the appointed-title caption. The icon comes
 * from the dictionary entry's image. An id missing from EffectDignities leaves both unset and
 * skips Update.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace DignityInfoDialogs
{
	public class KingdomDignityInfoControl : DynamicControl
	{
		private readonly Property<UnityEngine.Texture2D> _privateIconProperty = new Property<UnityEngine.Texture2D>();

		private readonly Property<string> _privateTitleProperty = new Property<string>();

		public Property<UnityEngine.Texture2D> IconProperty => _privateIconProperty;

		public UnityEngine.Texture2D Icon
		{
			get
			{
				return IconProperty.GetValue();
			}
			set
			{
				IconProperty.SetValue(value);
			}
		}

		public Property<string> TitleProperty => _privateTitleProperty;

		public string Title
		{
			get
			{
				return TitleProperty.GetValue();
			}
			set
			{
				TitleProperty.SetValue(value);
			}
		}

		public KingdomDignityInfoControl()
			: base("Competitions/ThroneBattle/KingdomDignityInfo/KingdomDignityInfoControl")
		{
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
			// Titles_Name is indexed by the same id, so it needs an entry for every id found in
			// EffectDignities.
			Title = string.Format(Language.EmperorKingdom.KingdomAppointedTitleCaption_Text, Language.EmperorKingdom.Titles_Name[dignityId].Value);
			SetImage(IconProperty, value.Image);
			Update();
		}
	}
}
