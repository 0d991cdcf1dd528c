/*
 * Header image for the throne winners tab: it shows the wonder icon of the throne kingdom and,
 * when an emperor exists, that user's avatar and a caption with their name. The caption, avatar
 * and a visibility flag are EZData properties bound by the view. Clicking the user requests that
 * user's statistics and opens the player panel.
 */
using UnityEngine;
using Data;

	public class ThroneBattleWinnersInfoImageControl : DynamicControl
	{
		public ThroneBattleWinnersInfoImageControl() : base("WorldThrone/WinnersTab/ThroneBattleWinnersInfoImageControl") { }

		/// <summary>
		/// Each value is stored in an EZData Property, and the plain accessors wrap GetValue and
		/// SetValue so bound views update.
		/// </summary>
		private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
		public EZData.Property<Texture2D> ImageProperty
		{
			get
			{
				return _privateImageProperty;
			}
		}
		public Texture2D Image
		{
			get
			{
				return ImageProperty.GetValue();
			}
			set
			{
				ImageProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<Texture2D> _privateUserAvatarProperty = new EZData.Property<Texture2D>();
		public EZData.Property<Texture2D> UserAvatarProperty
		{
			get
			{
				return _privateUserAvatarProperty;
			}
		}
		public Texture2D UserAvatar
		{
			get
			{
				return UserAvatarProperty.GetValue();
			}
			set
			{
				UserAvatarProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<string> _privateUserTextProperty = new EZData.Property<string>();
		public EZData.Property<string> UserTextProperty
		{
			get
			{
				return _privateUserTextProperty;
			}
		}
		public string UserText
		{
			get
			{
				return UserTextProperty.GetValue();
			}
			set
			{
				UserTextProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Controls whether the emperor's avatar and caption are shown.
		/// </summary>
		private readonly EZData.Property<bool> _privateUserVisibleProperty = new EZData.Property<bool>();
		public EZData.Property<bool> UserVisibleProperty
		{
			get
			{
				return _privateUserVisibleProperty;
			}
		}
		public bool UserVisible
		{
			get
			{
				return UserVisibleProperty.GetValue();
			}
			set
			{
				UserVisibleProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Does nothing when there is no emperor.
		/// </summary>
		public void UserClicked()
		{
			IUser user = DataHelper.EmperorUser;
			if (user == null)
			{
				return;
			}
			RequestUserStatistic(user.Id, data =>
			{
				PanelManager.ShowEnemyPlayerPanel(data);
			});
		}

		protected override void CreateControls()
		{
			base.CreateControls();

			// Looks up the wonder of the throne kingdom and uses its icon as the header image.
			SetImage(ImageProperty, DataHelper.GetWonderByKingdom(DataHelper.ThroneKingdomId).Icon, false);

			// The user part starts hidden and is shown only when an emperor user exists, with a
			// caption made of the ruler label and the name with alliance tag.
			UserVisible = false;
			IUser user = DataHelper.EmperorUser;
			if (user != null)
			{
				UserVisible = true;
				UserText = Language.EmperorKingdom.RulerJotunheim_Profile + "\n" + DataHelper.GetUserNameWithAllianceTag(user);
				Helper.LoadUserAvatar(user, UserAvatarProperty);
			}

		}
	}
