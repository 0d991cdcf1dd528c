/*
 * Shows the current daily login award as two reward entries, each with an icon, a "+N" amount and
 * a localized name, plus a title that carries the award key. CreateControls resolves which award
 * to show from the bonus manager's ID and falls back to Count - 1 when that ID is not a key. Click
 * asks the bonus manager for the bonus, plays the pick-up sound and returns to the previous panel.
 */
namespace Assets.Scripts.NGUIScripts.Dynamic.Panels.DailyLoginBonusPanel
{
	using EZData;
	using DictionaryInfo;
	using Braredex.Vikings.Server.API.Dictionary;
	using UnityEngine;

	/// <summary>
	/// Daily Login Bonus Block block.
	/// </summary>
	public class DailyLoginBonusBlock : DynamicControl
	{
		#region Fields.
	
		/// <summary>
		/// Key into LoginAwards of the award on display. CreateControls sets it, the fallback may
		/// replace it, and the title also shows it.
		/// </summary>
		private int _id;

		#endregion Fields.

		#region Properties.

		/// <summary>
		/// First bonus count.
		/// </summary>
		public Property<string> FirstBonusCountProperty { get { return this._privateFirstBonusCountProperty; } }
		private readonly Property<string> _privateFirstBonusCountProperty = new Property<string>();

		/// <summary>
		/// First bonus count.
		/// </summary>
		public string FirstBonusCount
		{
			get
			{
				return this.FirstBonusCountProperty.GetValue();
			}
			set
			{
				this.FirstBonusCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Second bonusCount.
		/// </summary>
		public Property<string> SecondBonusCountProperty { get { return this._privateSecondBonusCountProperty; } }
		private readonly Property<string> _privateSecondBonusCountProperty = new Property<string>();

		/// <summary>
		/// Second bonusCount.
		/// </summary>
		public string SecondBonusCount
		{
			get
			{
				return this.SecondBonusCountProperty.GetValue();
			}
			set
			{
				this.SecondBonusCountProperty.SetValue(value);
			}
		}

		/// <summary>
		/// First texture.
		/// </summary>
		public Property<Texture2D> FirstTextureProperty { get { return this._privateFirstTextureProperty; } }
		private readonly Property<Texture2D> _privateFirstTextureProperty = new Property<Texture2D>();

		/// <summary>
		/// First texture.
		/// </summary>
		public Texture2D FirstTexture
		{
			get
			{
				return this.FirstTextureProperty.GetValue();
			}
			set
			{
				this.FirstTextureProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Second texture.
		/// </summary>
		public Property<Texture2D> SecondTextureProperty { get { return this._privateSecondTextureProperty; } }
		private readonly Property<Texture2D> _privateSecondTextureProperty = new Property<Texture2D>();

		/// <summary>
		/// Second texture.
		/// </summary>
		public Texture2D SecondTexture
		{
			get
			{
				return this.SecondTextureProperty.GetValue();
			}
			set
			{
				this.SecondTextureProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Days count Title.
		/// </summary>
		public Property<string> DaysCountTitleProperty { get { return this._privateDaysCountTitleProperty; } }
		private readonly Property<string> _privateDaysCountTitleProperty = new Property<string>();

		/// <summary>
		/// Days count title.
		/// </summary>
		public string DaysCountTitle
		{
			get
			{
				return this.DaysCountTitleProperty.GetValue();
			}
			set
			{
				this.DaysCountTitleProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Second bonus name.
		/// </summary>
		public Property<string> SecondBonusNameProperty { get { return this._privateSecondBonusNameProperty; } }
		private readonly Property<string> _privateSecondBonusNameProperty = new Property<string>();

		/// <summary>
		/// Second bonus name.
		/// </summary>
		public string SecondBonusName
		{
			get
			{
				return this.SecondBonusNameProperty.GetValue();
			}
			set
			{
				this.SecondBonusNameProperty.SetValue(value);
			}
		}

		/// <summary>
		/// First bonus name.
		/// </summary>
		public Property<string> FirstBonusNameProperty { get { return this._privateFirstBonusNameProperty; } }
		private readonly Property<string> _privateFirstBonusNameProperty = new Property<string>();

		/// <summary>
		/// First bonus name.
		/// </summary>
		public string FirstBonusName
		{
			get
			{
				return this.FirstBonusNameProperty.GetValue();
			}
			set
			{
				this.FirstBonusNameProperty.SetValue(value);
			}
		}

		#endregion Properties.

		#region Constructor.

		/// <summary>
		/// Initializes a new instance of <see cref="DailyLoginBonusBlock"/>.
		/// </summary>
		public DailyLoginBonusBlock() : base("DailyLoginBonusPanel/DailyLoginBonusPanel")
		{
		}

		#endregion Constructor.

		#region Methods.

		/// <summary>
		/// Button click.
		/// </summary>
		public void Click()
		{
			CoreBase.Game.DailyBonusManager.GetDailyLoginBonus();
			SoundManager.Instance.PlaySoundByName("pick_up_award");
			PanelManager.Back();
		}

		/// <summary>
		/// The base call must run first so that the bound UI exists before the textures and labels
		/// are set.
		/// </summary>
		protected override void CreateControls()
		{
			base.CreateControls();

			this._id = CoreBase.Game.DailyBonusManager.DailyLoginBonusID;
			// Fallback for when the manager's ID is not a key. Count - 1 is the last key only if
			// the keys run from 0 to Count - 1; for example, 7 awards keyed 0..6 and an ID of 9
			// give 6. If the keys are laid out otherwise, the fallback may not be a key either.
			if (!CoreBase.Game.Dictionary.LoginAwards.ContainsKey(this._id))
			{
				this._id = CoreBase.Game.Dictionary.LoginAwards.Count - 1;
			}

			LoginAward award = CoreBase.Game.Dictionary.LoginAwards[this._id];

			// The award's List must hold at least two entries; only the first two are shown and
			// any others are ignored.
			AwardBase base_1 = award.List[0];
			AwardBase base_2 = award.List[1];

			this.SetImage(this.FirstTextureProperty, base_1.GetIconPath());
			this.SetImage(this.SecondTextureProperty, base_2.GetIconPath());

			// Value is cast to int, which truncates toward zero; for example, 2.9 shows as "+2".
			this.FirstBonusCount = "+" + (int)base_1.Value;
			this.SecondBonusCount = "+" + (int)base_2.Value;

			this.FirstBonusName = base_1.GetLocalizedDescription();
			this.SecondBonusName = base_2.GetLocalizedDescription();

			// The title is formatted with _id after the fallback, so when the manager's ID was
			// missing it shows the fallback key instead.
			this.DaysCountTitle = string.Format(Language.RewardForDailyEntranceToGame_Dialog.RewardForDaysInTheGame, this._id);
		}
		#endregion Methods.
	}
}
