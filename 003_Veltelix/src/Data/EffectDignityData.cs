/*
 * Reads an applied effect dignity's id, start time and state, plus the user, alliance or kingdom
 * it concerns, and resolves its definition from the game dictionary. EffectDignityTarget reduces
 * this to one target kind, built either from a dignity record or from a single kingdom id, user or
 * alliance. It then switches on TargetType to produce the target's name, id, confirmation format
 * string and image. Each single-target constructor sets only the member that matches its kind, and
 * the switches read only that member.
 */
using System;



using SimpleJson;



using Braredex.Vikings.Server.API.Dictionary;



using DictionaryInfo;



namespace Data {

	public class EffectDignityData : BaseData, IComparable<EffectDignityData> {

		public EffectDignityData(JSONNode data) : base(data) { }



		public int Id { get { return GetCachedInt("id"); } }

		/// <summary>
		/// Converts the unsigned Unix time in "st" to a local DateTime.
		/// </summary>
		public DateTime StartTime {get {	return Helper.ConvertUnixTimeToLocalDateTime(GetCachedUInt("st")); }}
		public DignityState DignityState { get { return (DignityState)GetCachedInt("s"); } }

		public UserData User { get { return GetCached<UserData>("usr"); } }

		public AllianceData Alliance { get { return GetCached<AllianceData>("ai"); } }

		public int KingdomId { get { return GetCachedInt("kid"); } }



		/// <summary>
		/// Looks up Id in the dictionary's EffectDignities on every access.
		/// </summary>
		public EffectDignity Dignity { get { return CoreBase.Game.Dictionary.EffectDignities[Id]; } }



		/// <summary>
		/// Orders by Id alone; this is the ordering List.Sort uses in EffectDignitiesEventData.
		/// </summary>
		public int CompareTo(EffectDignityData other) {

			return Id.CompareTo(other.Id);

		}

	}



	public class EffectDignityTarget {

		public DignityTargetType TargetType;



		public EffectDignityTarget(EffectDignityData data) {

			TargetType = data.Dignity.TargetType;

			User = data.User;

			Alliance = data.Alliance;

			KingdomId = data.KingdomId;

		}



		public EffectDignityTarget(int kingdomId) {

			TargetType = DignityTargetType.Kingdom;

			KingdomId = kingdomId;

		}



		public EffectDignityTarget(UserData user) {

			TargetType = DignityTargetType.User;

			User = user;

		}



		public EffectDignityTarget(AllianceData alliance) {

			TargetType = DignityTargetType.Alliance;

			Alliance = alliance;

		}



		public UserData User { get; set; }



		public AllianceData Alliance { get; set; }



		public int KingdomId { get; set; }



		public string GetTargetName() {

			switch (TargetType) {

			case DignityTargetType.User:

				return DataHelper.GetUserName(User);

			case DignityTargetType.Alliance:

				return Alliance.Name;

			case DignityTargetType.Kingdom:

				// A kingdom's name is its name, a space, "#" and its id; for example, kingdom 12
				// gives "Name #12".
				return CoreBase.Game.KingdomManager.KingdomsById[KingdomId].Name + " #" + KingdomId;

			}

			return "<UNKOWN>";

		}



		public int GetTargetId() {

			switch (TargetType) {

			case DignityTargetType.User:

				return User.Id;

			case DignityTargetType.Alliance:

				return Alliance.Id;

			case DignityTargetType.Kingdom:

				return KingdomId;

			}

			// Returns zero for any target type outside the three handled kinds.
			return 0;

		}



		/// <summary>
		/// Only kingdom targets can report true, and only when the kingdom's Dignity is set and has
		/// an Id above zero.
		/// </summary>
		public bool HasDignity() {

			switch (TargetType) {

			case DignityTargetType.Kingdom:

				return CoreBase.Game.KingdomManager.KingdomsById[KingdomId].Dignity != null && CoreBase.Game.KingdomManager.KingdomsById[KingdomId].Dignity.Id > 0;

			}

			return false;

		}



		/// <summary>

		/// Возвращает строку вопроса, подтверждающего применение указанной привилегии на указаннную цель.

		/// </summary>

		/// <example>

		/// Применить 'God of emperor [{0}] на '<color='#E1F0FF'><b>{1}</b></color>' за <b>[{2} рунных фрагментов]</b><br> Внимание! Для данной операции требуется охранник!

		/// </example>

		public string GetApplyQuestion() {

			switch (TargetType) {

			case DignityTargetType.User:

				return Language.PlaceOfPower_Title_Dialog.AssignToJarlNTitleN;

			case DignityTargetType.Alliance:

				return "@{0} {1}@";

			case DignityTargetType.Kingdom:

				return Language.EmperorKingdom.PublishDecreeCaption_For;

			}

			return "@unknown target {0} dignity: {1}@";

		}



		/// <summary>

		/// Возвращает строку вопроса, подтверждающего применение указанной привилегии на указаннную цель.

		/// </summary>

		/// <example>

		/// Применить 'God of emperor [{0}] 

		/// </example>

		public string GetApplyQuestionCaption() {

			// Differs from GetApplyQuestion only for kingdoms, which use the caption form of the
			// decree text.
			switch (TargetType) {

			case DignityTargetType.User:

				return Language.PlaceOfPower_Title_Dialog.AssignToJarlNTitleN;

			case DignityTargetType.Alliance:

				return "@{0} {1}@";

			case DignityTargetType.Kingdom:

				return Language.EmperorKingdom.PublishDecreeCaption;

			}

			return "@unknown target {0} dignity: {1}@";

		}



		/// <summary>
		/// The form property is used only for alliance crests. Kingdoms get their wonder's small
		/// icon through setImage, with false as the last argument.
		/// </summary>
		public void SetImage(EZData.Property<UnityEngine.Texture2D> avatarProperty, EZData.Property<UnityEngine.Texture2D> avatarFormProperty, Parameter3Handler<EZData.Property, string, bool> setImage) {

			switch(TargetType){

			case DignityTargetType.User:

				Helper.LoadUserAvatar(User, avatarProperty);

				break;

			case DignityTargetType.Alliance:

				DataHelper.InitAllianceCrest(Alliance.Gerb, avatarProperty, avatarFormProperty, setImage);

				break;

			case DignityTargetType.Kingdom:

				setImage(avatarProperty, DataHelper.GetWonderById(CoreBase.Game.KingdomManager.KingdomsById[KingdomId].WonderType).EmailIconSmall, false);

				break;

			}

		}

	}

}
