/*
 * Shows the current emperor's avatar, name with alliance tag, and a caption. The caption differs
 * between the emperor and other players. All three are filled once when controls are created. With
 * no emperor they stay unset, and a click on the user does nothing.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace DignityInfoDialogs
{
	public class EmperorDignityInfoControl : DynamicControl
	{
		private readonly Property<UnityEngine.Texture2D> _privateUserAvatarProperty = new Property<UnityEngine.Texture2D>();

		private readonly Property<string> _privateUserTextProperty = new Property<string>();

		private readonly Property<string> _privateUserNameProperty = new Property<string>();

		public Property<UnityEngine.Texture2D> UserAvatarProperty => _privateUserAvatarProperty;

		public UnityEngine.Texture2D UserAvatar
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

		public Property<string> UserTextProperty => _privateUserTextProperty;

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

		public Property<string> UserNameProperty => _privateUserNameProperty;

		public string UserName
		{
			get
			{
				return UserNameProperty.GetValue();
			}
			set
			{
				UserNameProperty.SetValue(value);
			}
		}

		public EmperorDignityInfoControl()
			: base("ThroneBattle/DignityInfoDialogs/EmperorDignityInfoControl")
		{
		}

		public void UserClicked()
		{
			Data.IUser emperorUser = DataHelper.EmperorUser;
			if (emperorUser == null)
			{
				return;
			}
			// The emperor's id is read at click time, not cached from creation, and the enemy
			// player panel opens on its info tab only from this callback, once the statistics
			// arrive.
			RequestUserStatistic(emperorUser.Id, delegate(Data.UserStatistic data)
			{
				PanelManager.ShowEnemyPlayerPanel(data, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
			});
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			Data.IUser emperorUser = DataHelper.EmperorUser;
			if (emperorUser != null)
			{
				// The avatar is written through the bound property instead of being assigned to
				// UserAvatar here.
				Helper.LoadUserAvatar(emperorUser, UserAvatarProperty);
				UserName = DataHelper.GetUserNameWithAllianceTag(emperorUser);
				// The local emperor gets the glory text; anyone else gets the became-ruler text.
				UserText = (DataHelper.IsMeEmperor ? Language.EmperorKingdom.GloryRulerJotunheim : Language.EmperorKingdom.BecameRulerJotunheim);
			}
		}
	}
}
