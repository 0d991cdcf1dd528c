/*
 * Turns one server socket event into the text, reward lists and optional sound of a popup
 * notification. The constructor reads the type number "t", takes the localized template for that
 * number wrapped in the main color, then switches on the type to fill the template's placeholders
 * with names, counts and levels from the event and the language tables, mostly through the
 * DumbReplacer overloads. Those overloads wrap each argument in color tags via _bbcode and, if
 * string.Format throws, swap in a fixed message carrying the type number. Some types fill the
 * present and armor lists instead, and after the switch each CounselorXp present gets a derived
 * entry inserted right after it. The protected virtual color methods let a subclass restyle the
 * markup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SimpleJson;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;


namespace Server
{
	/// <summary>
	/// Instances are filled completely by the constructor; afterwards the public fields hold the
	/// result and nothing else in the class changes them.
	/// </summary>
	public class PopupEventData
	{
		/// <summary>
		/// NotificationTypeID and the first NotificationText must be set before the switch, because
		/// every DumbReplacer formats the current NotificationText and uses the ID in its fallback
		/// message. Cases that return skip the counselor XP step at the end; cases that break reach
		/// it.
		/// </summary>
		public PopupEventData( SocketEventData data )
		{
			int dataInt = data.GetInt( "t" );
			this.NotificationTypeID = dataInt;
			// The same type number indexes the template table; the result keeps its {0}, {1}
			// placeholders for the later string.Format, and text outside them shows in the main
			// color.
			this.NotificationText = this.SetTextWithMainColor( Language.Message.Notifications[ dataInt ].Value );
			string caption;
			string buildingName;
			string entityName;
			// Logs the type as its PopupMessageType name before any formatting.
			CoreBase.Log( ( ( Braredex.Vikings.Server.API.PopupMessageType )dataInt ).ToString() );
			switch ( dataInt )
			{
				// Building name comes from the "bid" id; an empty or null name puts "Notify error
				// 1" into the placeholder instead, so the popup still shows something.
				case 1:
					buildingName = DataHelper.GetBuildingName( data.GetInt( "bid" ) );
					if ( string.IsNullOrEmpty( buildingName ) )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					this.DumbReplacer( buildingName, this.GetItemColor() );
					return;
				case 2:
					if ( Language.Researches.Name[ data.GetInt( "rid" ) ] == null )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					// The level string "l" goes in as the second argument, where DumbReplacer
					// reformats it with separators when it parses as an int.
					this.DumbReplacer( Language.Researches.Name[ data.GetInt( "rid" ) ].Value, data.GetString( "l" ), this.GetItemColor(), this.GetItemColor() );
					return;
				case 3:
					if ( Language.Items.Name[ data.GetInt( "iid" ) ] == null )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					// Item name from "iid" plus the count string "c"; same integer reformatting as
					// other two-argument calls.
					this.DumbReplacer( Language.Items.Name[ data.GetInt( "iid" ) ].Value, data.GetString( "c" ), this.GetItemColor(), this.GetItemColor() );
					return;
				case 4:
					// The unit name is looked up with a second argument of 0; an empty result
					// gives the error text.
					entityName = DataHelper.GetUnitName( ( Braredex.Vikings.Server.API.Dictionary.UnitId )data.GetInt( "uid" ), 0 );
					if ( string.IsNullOrEmpty( entityName ) )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					// The count is read as a long and formatted before being passed in.
					this.DumbReplacer( entityName, Helper.FormatNumberWithSeparator( ( double )data.GetLong( "c" ), ",", false ), this.GetItemColor(), this.GetItemColor() );
					return;
				case 5:
					buildingName = DataHelper.GetBuildingName( data.GetInt( "bid" ) );
					if ( string.IsNullOrEmpty( buildingName ) )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					// Building name plus its level string "bl".
					this.DumbReplacer( buildingName, data.GetString( "bl" ), this.GetItemColor(), this.GetItemColor() );
					return;
				case 6:
				case 7:
				case 8:
					// Types 6, 7 and 8 fill no placeholders, so NotificationText stays the colored
					// template and control goes on to the counselor XP step.
					break;
				case 9:
				{
					// The flag is true as soon as "prs" has one entry; every node becomes a
					// PresentData in array order.
					this.isPresentsInclude = ( data.GetArray( "prs" ).Count > 0 );
					foreach ( SimpleJson.JSONNode presentNode in data.GetArray( "prs" ) )
					{
						this.NotificationPresents.Add( new Data.PresentData( presentNode ) );
					}
					break;
				}
				case 105:
				{
					SimpleJson.JSONArray presentsArray = data.GetArray( "prs" );
					this.isPresentsInclude = ( presentsArray.Count > 0 );
					// Presents with the same PresentId are merged by adding each later Value into
					// the first object seen. Example: ids x, y, x with values 3, 5, 4 give x = 7
					// and y = 5. isPresentsInclude still reflects the raw array size.
					Dictionary<string, Data.PresentData> mergedPresents = new Dictionary<string, Data.PresentData>();
					foreach ( SimpleJson.JSONNode presentNode in presentsArray )
					{
						Data.PresentData present = new Data.PresentData( presentNode );
						string presentId = present.PresentId;
						if ( mergedPresents.ContainsKey( presentId ) )
						{
							// Mutates the PresentData already stored in the dictionary, so the
							// merged object is the one created for the first occurrence.
							mergedPresents[ presentId ].Value += present.Value;
						}
						else
						{
							mergedPresents[ presentId ] = present;
						}
					}
					this.NotificationPresents.AddRange( mergedPresents.Values );
					break;
				}
				case 10:
					if ( Language.Materials.Name[ data.GetInt( "mid" ) ] == null )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					// Three placeholders: material name, the class label from Material_Types
					// indexed by "cid", and the formatted count "c"; the class label takes the
					// class color. The sound is set only after formatting succeeds or falls back.
					this.DumbReplacer( Language.Materials.Name[ data.GetInt( "mid" ) ].Value, ( string )Language.Forge_Dialog.Material_Types[ data.GetInt( "cid" ) ], Helper.FormatNumberWithSeparator( ( double )data.GetLong( "c" ), ",", false ), this.GetItemColor(), this.GetColorByItemClass( ( MaterialClassType )data.GetInt( "cid" ) ), this.GetItemColor() );
					this.sound = "thing_create_end";
					return;
				case 94:
				{
					SimpleJson.JSONArray presentsArray = data.GetArray( "prs" );
					SimpleJson.JSONArray armorsArray = data.GetArray( "arm" );
					// The flag is true if either array has entries; armor nodes go to
					// NotificationArmors, separate from presents.
					this.isPresentsInclude = ( presentsArray.Count > 0 || armorsArray.Count > 0 );
					foreach ( SimpleJson.JSONNode presentNode in presentsArray )
					{
						this.NotificationPresents.Add( new Data.PresentData( presentNode ) );
					}
					foreach ( SimpleJson.JSONNode armorNode in armorsArray )
					{
						this.NotificationArmors.Add( new Data.ArmorData( armorNode ) );
					}
					break;
				}
				case 11:
				{
					// A positive "mid" means the third argument is a material name; otherwise it
					// is the armor name at "rai". The null check tests only the lookup the chosen
					// branch will use, plus the main armor "aid".
					bool useMaterial = data.GetInt( "mid" ) > 0;
					if ( Language.Armors.Armors_Name[ data.GetInt( "aid" ) ] == null || ( useMaterial && Language.Materials.Name[ data.GetInt( "mid" ) ] == null ) || ( !useMaterial && Language.Armors.Armors_Name[ data.GetInt( "rai" ) ] == null ) )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					string replacementName = useMaterial ? Language.Materials.Name[ data.GetInt( "mid" ) ].Value : Language.Armors.Armors_Name[ data.GetInt( "rai" ) ].Value;
					// The second argument is the common word for material or armor, colored with
					// the text color so it blends with the template; the fourth is the armor type
					// label from "cid" in its class color.
					this.DumbReplacer( Language.Armors.Armors_Name[ data.GetInt( "aid" ) ].Value, useMaterial ? Language.Common.Material : Language.Common.Armor, replacementName, ( string )Language.Armors.Armors_Types[ data.GetInt( "cid" ) ], this.GetItemColor(), this.GetTextColor(), this.GetItemColor(), this.GetColorByItemClass( ( MaterialClassType )data.GetInt( "cid" ) ) );
					return;
				}
				case 12:
					if ( Language.Armors.Armors_Name[ data.GetInt( "aid" ) ] == null )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					// "qid" picks both the armor type label and the class color for it.
					this.DumbReplacer( Language.Armors.Armors_Name[ data.GetInt( "aid" ) ].Value, ( string )Language.Armors.Armors_Types[ data.GetInt( "qid" ) ], this.GetItemColor(), this.GetColorByItemClass( ( MaterialClassType )data.GetInt( "qid" ) ) );
					this.sound = "thing_create_end";
					return;
				case 13:
					break;
				case 14:
					// The empty second argument fails int.TryParse and is kept, but _bbcode still
					// wraps it in tags, so placeholder {1} resolves to color tags only.
					this.DumbReplacer( data.GetString( "fn" ), string.Empty, this.GetItemColor(), this.GetItemColor() );
					return;
				case 15:
					this.DumbReplacer( data.GetString( "fn" ), this.GetItemColor() );
					return;
				case 16:
					this.DumbReplacer( data.GetString( "n" ), this.GetItemColor() );
					return;
				case 17:
					this.DumbReplacer( data.GetString( "fn" ), this.GetItemColor() );
					return;
				case 18:
					// Uses the current user's alliance name, not a value from the event.
					this.DumbReplacer( CoreBase.Game.User.Alliance.Name, this.GetItemColor() );
					return;
				case 19:
					this.DumbReplacer( data.GetString( "an" ), this.GetItemColor() );
					return;
				case 20:
					this.DumbReplacer( data.GetString( "fn" ), this.GetItemColor() );
					return;
				case 21:
				case 22:
					break;
				case 23:
					// Alliance position name indexed by "rid"; a missing entry gives the error
					// text.
					if ( Language.Alliance_PlayerIn_Dialog.Positions[ data.GetInt( "rid" ) ] == null )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					this.DumbReplacer( Language.Alliance_PlayerIn_Dialog.Positions[ data.GetInt( "rid" ) ].Value, this.GetItemColor() );
					return;
				case 24:
				case 25:
				case 26:
				case 27:
				case 28:
					break;
				case 29:
					if ( Language.Hero_Skills.Name[ data.GetInt( "sid" ) ] == null )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					// Hero skill name and level string "l".
					this.DumbReplacer( Language.Hero_Skills.Name[ data.GetInt( "sid" ) ].Value, data.GetString( "l" ), this.GetItemColor(), this.GetItemColor() );
					return;
				case 30:
					break;
				case 31:
					if ( Language.Boosts.BoostsName[ data.GetInt( "bid" ) ] == null )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					this.DumbReplacer( ( string )Language.Boosts.BoostsName[ data.GetInt( "bid" ) ], this.GetItemColor() );
					// Only boost id 65 also sets a sound and returns; other boost ids break and
					// reach the counselor XP step with the text already formatted.
					if ( data.GetInt( "bid" ) == 65 )
					{
						this.sound = "active_city_skin";
						return;
					}
					break;
				case 32:
					if ( Language.Boosts.BoostsName[ data.GetInt( "bid" ) ] == null )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					this.DumbReplacer( ( string )Language.Boosts.BoostsName[ data.GetInt( "bid" ) ], this.GetItemColor() );
					if ( data.GetInt( "bid" ) == 65 )
					{
						this.sound = "complete_city_skin";
						return;
					}
					break;
				case 33:
					// Quest name from "qid"; empty gives the error text.
					entityName = DataHelper.GetQuestName( data.GetInt( "qid" ) );
					if ( string.IsNullOrEmpty( entityName ) )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					this.DumbReplacer( entityName, this.GetItemColor() );
					return;
				case 34:
					break;
				case 35:
					this.DumbReplacer( data.GetString( "mid" ), this.GetItemColor() );
					return;
				case 36:
					break;
				case 37:
					// Reads the name from the nested "usr" object and formats it straight into the
					// template, without _bbcode, so it keeps the main color, and outside the
					// try/catch used by DumbReplacer.
					this.NotificationText = string.Format( this.NotificationText, data.Data[ "usr" ][ "fn" ].ToString() );
					return;
				case 38:
					break;
				case 39:
					this.DumbReplacer( CoreBase.Game.User.Alliance.Name, this.GetItemColor() );
					return;
				case 40:
				{
					string friendName = data.GetString( "fn" );
					this.DumbReplacer( friendName, this.GetItemColor() );
					return;
				}
				case 41:
					if ( Language.Items.Name[ data.GetInt( "iid" ) ] == null )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					// Passes the JSON node itself where the other item cases pass its Value.
					this.DumbReplacer( Language.Items.Name[ data.GetInt( "iid" ) ], this.GetItemColor() );
					return;
				case 42:
					break;
				case 43:
					buildingName = DataHelper.GetBuildingName( data.GetInt( "bid" ) );
					if ( string.IsNullOrEmpty( buildingName ) )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					this.DumbReplacer( buildingName, this.GetItemColor() );
					return;
				case 44:
				case 45:
					break;
				case 47:
					this.DumbReplacer( data.GetString( "an" ), this.GetItemColor() );
					return;
				case 48:
				case 49:
					break;
				case 50:
					this.DumbReplacer( data.GetString( "fn" ), this.GetItemColor() );
					return;
				case 51:
					this.DumbReplacer( data.GetString( "fn" ), this.GetItemColor() );
					return;
				case 52:
				case 53:
				{
					// Uses the competition with id "tid" when the event carries one and the user
					// has it; otherwise searches for a fallback. If neither finds one, the
					// template stays unformatted.
					CompetitionData competitionData = null;
					if ( data.Data.ContainsKey( "tid" ) )
					{
						int competitionId = data.GetInt( "tid" );
						CoreBase.Game.User.Competitions.TryGetValue( competitionId, out competitionData );
					}
					if ( competitionData == null )
					{
						// Starting at DateTime.MinValue lets any real finish time win; with the
						// strict comparison, the first competition seen keeps a tie.
						DateTime latestFinishTime = DateTime.MinValue;
						foreach ( KeyValuePair<int, CompetitionData> competitionPair in CoreBase.Game.User.Competitions )
						{
							// A candidate must be active and be arena, coliseum, kingdom or
							// alliance battle; among those the one finishing last is chosen.
							if ( competitionPair.Value.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Active && ( competitionPair.Value.CompetitionsType == Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Arena || competitionPair.Value.CompetitionsType == Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Coliseum || competitionPair.Value.IsKingdom || competitionPair.Value.IsAllianceBattle ) && competitionPair.Value.FinishTime > latestFinishTime )
							{
								competitionData = competitionPair.Value;
								latestFinishTime = competitionPair.Value.FinishTime;
							}
						}
					}
					if ( competitionData != null )
					{
						caption = competitionData.GetCaption();
						this.DumbReplacer( caption, this.GetItemColor() );
						return;
					}
					break;
				}
				case 54:
					// Default caption when no entry matches. Each "cap" entry pairs a language
					// code "l" with text "t"; if several match the current language, the last one
					// wins.
					caption = "NO LOCALIZATION";
					foreach ( SimpleJson.JSONNode captionNode in data.GetArray( "cap" ) )
					{
						if ( captionNode[ "l" ].Value == LanguageInitializer.currentLang )
						{
							caption = ( string )captionNode[ "t" ];
						}
					}
					this.DumbReplacer( caption, this.GetItemColor() );
					return;
				case 55:
					caption = "NO LOCALIZATION";
					foreach ( SimpleJson.JSONNode captionNode in data.GetArray( "cap" ) )
					{
						if ( captionNode[ "l" ].Value == LanguageInitializer.currentLang )
						{
							caption = ( string )captionNode[ "t" ];
						}
					}
					this.DumbReplacer( caption, this.GetItemColor() );
					return;
				case 56:
					// Both award values arrive already formatted, so skipTryParse is true and they
					// are not reparsed as integers.
					this.DumbReplacer( Helper.FormatAwardValueWithSeparator( data.GetFloat( "p" ) ), Helper.FormatAwardValueWithSeparator( data.GetFloat( "p2" ) ), this.GetItemColor(), this.GetItemColor(), true );
					return;
				case 57:
					break;
				case 58:
					entityName = DataHelper.GetUnitName( ( Braredex.Vikings.Server.API.Dictionary.UnitId )data.GetInt( "uid" ), 0 );
					if ( string.IsNullOrEmpty( entityName ) )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					this.DumbReplacer( entityName, Helper.FormatNumberWithSeparator( ( double )data.GetLong( "c" ), ",", false ), this.GetItemColor(), this.GetItemColor() );
					return;
				case 59:
					break;
				case 60:
					if ( Language.Items.Name[ data.GetInt( "iid" ) ] == null )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					this.DumbReplacer( Language.Items.Name[ data.GetInt( "iid" ) ].Value, data.GetString( "c" ), this.GetItemColor(), this.GetItemColor() );
					return;
				case 61:
				case 62:
				case 63:
				case 64:
				case 65:
				case 66:
					break;
				case 67:
					// Member name "n" and alliance position "rid"; this case has no null check on
					// the position entry.
					this.DumbReplacer( data.GetString( "n" ), Language.Alliance_PlayerIn_Dialog.Positions[ data.GetInt( "rid" ) ].Value, this.GetItemColor(), this.GetItemColor() );
					return;
				case 68:
					if ( Language.Items.Name[ data.GetInt( "iid" ) ] == null )
					{
						this.DumbReplacer( "Notify error " + dataInt, this.GetItemColor() );
						return;
					}
					this.DumbReplacer( Language.Items.Name[ data.GetInt( "iid" ) ].Value, data.GetString( "c" ), this.GetItemColor(), this.GetItemColor() );
					return;
				case 69:
				case 75:
				case 76:
				case 77:
				case 82:
				case 93:
					break;
				case 70:
					// Jewel type "tid", class "qid" and count "c"; StoneDumbReplacer fills name,
					// class and count.
					this.StoneDumbReplacer( CoreBase.Game.Dictionary.Jewels[ data.GetInt( "tid" ) ], ( MaterialClassType )data.GetInt( "qid" ), data.GetInt( "c" ) );
					return;
				case 72:
					// Cases 72 and 73 read the type from "jt" and class from "ct", and always show
					// a count of 1.
					this.StoneDumbReplacer( CoreBase.Game.Dictionary.Jewels[ data.GetInt( "jt" ) ], ( MaterialClassType )data.GetInt( "ct" ), 1 );
					return;
				case 73:
					this.StoneDumbReplacer( CoreBase.Game.Dictionary.Jewels[ data.GetInt( "jt" ) ], ( MaterialClassType )data.GetInt( "ct" ), 1 );
					return;
				case 99:
					// Rune variant of case 70, using the rune dictionary with the same keys.
					this.StoneDumbReplacer( CoreBase.Game.Dictionary.Runes[ data.GetInt( "tid" ) ], ( MaterialClassType )data.GetInt( "qid" ), data.GetInt( "c" ) );
					return;
				case 104:
					// Rune fragments show only name and count; the class value is passed but not
					// used in the text.
					this.FragmentDumbReplace( CoreBase.Game.Dictionary.Runes[ data.GetInt( "tid" ) ], ( MaterialClassType )data.GetInt( "qid" ), data.GetInt( "c" ) );
					return;
				case 97:
					// Cases 97 and 98 mirror 72 and 73 for runes, keyed by "rt" and "ct".
					this.StoneDumbReplacer( CoreBase.Game.Dictionary.Runes[ data.GetInt( "rt" ) ], ( MaterialClassType )data.GetInt( "ct" ), 1 );
					return;
				case 98:
					this.StoneDumbReplacer( CoreBase.Game.Dictionary.Runes[ data.GetInt( "rt" ) ], ( MaterialClassType )data.GetInt( "ct" ), 1 );
					return;
				case 71:
				{
					// The count is read via AsLong into a double for the formatter. The template
					// is rebuilt from the table and the argument is colored with
					// SetTextWithItemColor instead of _bbcode.
					double count = data.Data[ "cnt" ].AsLong;
					this.NotificationText = string.Format( this.SetTextWithMainColor( Language.Message.Notifications[ dataInt ].Value ), this.SetTextWithItemColor( Helper.FormatNumberWithSeparator( count, ",", false ) ) );
					this.sound = "lazareth_count_deleted";
					return;
				}
				case 74:
				{
					string protectionName = string.Empty;
					// Maps the armor's ProtectionType to the localized slot word; any other type
					// leaves it empty.
					switch ( CoreBase.Game.Dictionary.Armors[ data.GetInt( "ai" ) ].ProtectionType )
					{
						case Braredex.Vikings.Server.API.Dictionary.ProtectionType.Armor:
							protectionName = Language.ArmorsMoreDetailed_Dialog.Armor;
							break;
						case Braredex.Vikings.Server.API.Dictionary.ProtectionType.Boots:
							protectionName = Language.ArmorsMoreDetailed_Dialog.Boots;
							break;
						case Braredex.Vikings.Server.API.Dictionary.ProtectionType.Helmet:
							protectionName = Language.ArmorsMoreDetailed_Dialog.Helmet;
							break;
						case Braredex.Vikings.Server.API.Dictionary.ProtectionType.Weapon:
							protectionName = Language.ArmorsMoreDetailed_Dialog.Weapon;
							break;
						case Braredex.Vikings.Server.API.Dictionary.ProtectionType.Amulet:
							protectionName = Language.ArmorsMoreDetailed_Dialog.Amulet;
							break;
					}
					// Armor name and slot word fill placeholders {0} and {1}; no fallback if the
					// template does not match.
					this.NotificationText = string.Format( this.SetTextWithMainColor( Language.Message.Notifications[ dataInt ].Value ), this.SetTextWithItemColor( Language.Armors.Armors_Name[ data.GetInt( "ai" ) ].Value ), this.SetTextWithItemColor( protectionName ) );
					return;
				}
				case 78:
				case 79:
				{
					CompetitionData eventCompetition;
					// A missing id leaves eventCompetition null, so the case breaks with the
					// template unformatted.
					CoreBase.Game.User.Competitions.TryGetValue( data.GetInt( "eid" ), out eventCompetition );
					if ( eventCompetition != null )
					{
						this.NotificationText = string.Format( this.NotificationText, this.SetTextWithItemColor( eventCompetition.GetCaption() ) );
						return;
					}
					break;
				}
				case 80:
				case 81:
				{
					// The set name comes from the current city's hero, indexed by "sid".
					string setName = CoreBase.Game.User.CurrentCity.Hero.Sets[ data.GetInt( "sid" ) ].Name;
					this.NotificationText = string.Format( this.NotificationText, this.SetTextWithItemColor( setName ) );
					return;
				}
				case 83:
					// The multi-item cases format the raw template, not NotificationText, so the
					// main-color wrap from the start is replaced by the multi-item color.
					// Arguments: item name, a bought or used word chosen by "bu", the count, and
					// here the duration "tm" as text.
					this.NotificationText = this.SetMultiItemNotificationText( string.Format( Language.Message.Notifications[ dataInt ], new object[]
					{
						this.SetTextWithItemColor( Language.Items.Name[ data.GetInt( "iid" ) ].Value ),
						data.GetBool( "bu" ) ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "c" ), ",", false ) ),
						this.SetCountText( Helper.SecondsToString( data.GetDouble( "tm" ), " " ) )
					} ) );
					return;
				case 84:
					// Same layout with the fourth argument listing the materials received.
					this.NotificationText = this.SetMultiItemNotificationText( string.Format( Language.Message.Notifications[ dataInt ], new object[]
					{
						this.SetTextWithItemColor( Language.Items.Name[ data.GetInt( "iid" ) ].Value ),
						data.GetBool( "bu" ) ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "c" ), ",", false ) ),
						this.MakeMaterialsString( data.GetArray( "mat" ) )
					} ) );
					return;
				case 85:
					// Same layout with the fourth argument listing the jewels received.
					this.NotificationText = this.SetMultiItemNotificationText( string.Format( Language.Message.Notifications[ dataInt ], new object[]
					{
						this.SetTextWithItemColor( Language.Items.Name[ data.GetInt( "iid" ) ].Value ),
						data.GetBool( "bu" ) ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "c" ), ",", false ) ),
						this.MakeJewelsString( data.GetArray( "jwl" ) )
					} ) );
					return;
				case 86:
				case 102:
					// Cases 86 and 102, and likewise 87 through 90, 103 and 89, pass the formatted
					// value "v" as the fourth argument.
					this.NotificationText = this.SetMultiItemNotificationText( string.Format( Language.Message.Notifications[ dataInt ], new object[]
					{
						this.SetTextWithItemColor( Language.Items.Name[ data.GetInt( "iid" ) ].Value ),
						data.GetBool( "bu" ) ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "c" ), ",", false ) ),
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "v" ), ",", false ) )
					} ) );
					return;
				case 87:
					this.NotificationText = this.SetMultiItemNotificationText( string.Format( Language.Message.Notifications[ dataInt ], new object[]
					{
						this.SetTextWithItemColor( Language.Items.Name[ data.GetInt( "iid" ) ].Value ),
						data.GetBool( "bu" ) ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "c" ), ",", false ) ),
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "v" ), ",", false ) )
					} ) );
					return;
				case 88:
					this.NotificationText = this.SetMultiItemNotificationText( string.Format( Language.Message.Notifications[ dataInt ], new object[]
					{
						this.SetTextWithItemColor( Language.Items.Name[ data.GetInt( "iid" ) ].Value ),
						data.GetBool( "bu" ) ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "c" ), ",", false ) ),
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "v" ), ",", false ) )
					} ) );
					return;
				case 89:
				case 103:
					this.NotificationText = this.SetMultiItemNotificationText( string.Format( Language.Message.Notifications[ dataInt ], new object[]
					{
						this.SetTextWithItemColor( Language.Items.Name[ data.GetInt( "iid" ) ].Value ),
						data.GetBool( "bu" ) ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "c" ), ",", false ) ),
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "v" ), ",", false ) )
					} ) );
					return;
				case 90:
					this.NotificationText = this.SetMultiItemNotificationText( string.Format( Language.Message.Notifications[ dataInt ], new object[]
					{
						this.SetTextWithItemColor( Language.Items.Name[ data.GetInt( "iid" ) ].Value ),
						data.GetBool( "bu" ) ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used,
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "c" ), ",", false ) ),
						this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "v" ), ",", false ) )
					} ) );
					return;
				case 91:
					// This variant has only three arguments, with no fourth value.
					this.NotificationText = this.SetMultiItemNotificationText( string.Format( Language.Message.Notifications[ dataInt ], this.SetTextWithItemColor( Language.Items.Name[ data.GetInt( "iid" ) ].Value ), data.GetBool( "bu" ) ? Language.Items_Mass_Use.Buyed : Language.Items_Mass_Use.Used, this.SetCountText( Helper.FormatNumberWithSeparator( ( double )data.GetLong( "c" ), ",", false ) ) ) );
					return;
				case 92:
				{
					// Builds a UserData from the nested "usr" object only to read its name.
					Data.UserData userData = new Data.UserData( data.Data[ "usr" ] );
					this.NotificationText = this.SetMultiItemNotificationText( string.Format( Language.Message.Notifications[ dataInt ], this.SetCountText( userData.Name ) ) );
					return;
				}
				case 95:
					this.DumbReplacer( Language.ScannerSchild.GuardianPossessions_Caption, this.GetItemColor() );
					return;
				case 96:
				{
					int skillId = data.GetInt( "sid" );
					int level = data.GetInt( "l" );
					// The level is passed as a string, so DumbReplacer's integer check reformats
					// it.
					this.DumbReplacer( CounselorTextProvider.Instance.GetSkillName( skillId, true ), level.ToString(), this.GetItemColor(), this.GetItemColor() );
					return;
				}
				case 100:
					break;
				case 101:
				{
					Braredex.Vikings.Server.API.Counselor.CounselorQuality quality = ( Braredex.Vikings.Server.API.Counselor.CounselorQuality )data.GetInt( "nq" );
					// The quality value both indexes the quality label and picks its color.
					this.DumbReplacer( ( string )Language.Advisor.AdvisorQuality[ ( int )quality ], this.GetColorByQuality( quality ) );
					return;
				}
				case 106:
					break;
				case 107:
				{
					string userName = data.GetString( "un" );
					this.DumbReplacer( userName, this.GetItemColor() );
					return;
				}
				case 108:
				{
					int armorId = data.GetInt( "aid" );
					SimpleJson.JSONNode armorName = Language.Armors.Armors_Name[ armorId ];
					// This case breaks instead of returning, so it also reaches the counselor XP
					// step.
					this.DumbReplacer( armorName, this.GetItemColor() );
					break;
				}
				case 109:
				{
					int researchLevel = data.GetInt( "lid" );
					// Citadel research name by "iid" and level "lid"; the level string is already
					// formatted before the call.
					this.DumbReplacer( Language.ValkyriesCitadel_Dialog.Researches_Name[ data.GetInt( "iid" ) ], Helper.FormatNumberWithSeparator( ( double )researchLevel, ",", false ), this.GetItemColor(), this.GetItemColor() );
					return;
				}
				case 110:
				{
					int aesId = data.GetInt( "aid" );
					int aesLevel = data.GetInt( "lvl" );
					this.DumbReplacer( Language.PantheonAes.Aes_Name[ aesId ], Helper.FormatNumberWithSeparator( ( double )aesLevel, ",", false ), this.GetItemColor(), this.GetItemColor() );
					return;
				}
				case 111:
				case 112:
				{
					int aesId = data.GetInt( "aid" );
					this.DumbReplacer( Language.PantheonAes.Aes_Name[ aesId ], this.GetItemColor() );
					break;
				}
			}
			// Each CounselorXp present gets a derived entry from CreateCounselorXp placed directly
			// after it. Walking from the end keeps the indexes of unvisited entries stable and
			// never revisits inserted ones. Example: [A(xp), B] checks B, then A, giving [A, A',
			// B].
			if ( this.NotificationPresents.Count > 0 )
			{
				for ( int i = this.NotificationPresents.Count - 1; i >= 0; i-- )
				{
					Data.PresentData presentData = this.NotificationPresents[ i ];
					if ( presentData.Type == Braredex.Vikings.Server.API.Dictionary.PresentType.CounselorXp )
					{
						presentData = Data.PresentData.CreateCounselorXp( presentData );
						// At the last index, Add puts the entry at the same place Insert at i + 1
						// would.
						if ( i >= this.NotificationPresents.Count - 1 )
						{
							this.NotificationPresents.Add( presentData );
						}
						else
						{
							this.NotificationPresents.Insert( i + 1, presentData );
						}
					}
				}
			}
		}

		/// <summary>
		/// One-placeholder fill. Any exception, such as a FormatException when the template asks
		/// for more arguments than given, replaces the text with a fixed message and
		/// NotificationTypeID and logs it.
		/// </summary>
		private void DumbReplacer( string arg1, string color1 )
		{
			try
			{
				this.NotificationText = string.Format( this.NotificationText, this._bbcode( arg1, color1 ) );
			}
			catch ( Exception )
			{
				this.NotificationText = "Несоответвие строки локализации с реализацией. №" + this.NotificationTypeID;
				UnityEngine.Debug.Log( "Несоответвие строки локализации с реализацией." );
			}
		}

		/// <summary>
		/// Unless skipTryParse is set, an arg2 that parses as an int is reformatted with ","
		/// separators; text like "abc", an empty string or an already separated number stays as it
		/// is.
		/// </summary>
		private void DumbReplacer( string arg1, string arg2, string color1, string color2, bool skipTryParse = false )
		{
			int parsedValue;
			if ( !skipTryParse && int.TryParse( arg2, out parsedValue ) )
			{
				arg2 = Helper.FormatNumberWithSeparator( ( double )Convert.ToInt32( parsedValue ), ",", false );
			}
			try
			{
				this.NotificationText = string.Format( this.NotificationText, this._bbcode( arg1, color1 ), this._bbcode( arg2, color2 ) );
			}
			catch ( Exception )
			{
				this.NotificationText = "Несоответвие строки локализации с реализацией. №" + this.NotificationTypeID;
				UnityEngine.Debug.Log( "Несоответвие строки локализации с реализацией." );
			}
		}

		/// <summary>
		/// Three-placeholder fill with the same fallback; no argument is reparsed.
		/// </summary>
		private void DumbReplacer( string arg1, string arg2, string arg3, string color1, string color2, string color3 )
		{
			try
			{
				this.NotificationText = string.Format( this.NotificationText, this._bbcode( arg1, color1 ), this._bbcode( arg2, color2 ), this._bbcode( arg3, color3 ) );
			}
			catch ( Exception )
			{
				this.NotificationText = "Несоответвие строки локализации с реализацией. №" + this.NotificationTypeID;
				UnityEngine.Debug.Log( "Несоответвие строки локализации с реализацией." );
			}
		}

		/// <summary>
		/// Four-placeholder fill with the same fallback message and log.
		/// </summary>
		private void DumbReplacer( string arg1, string arg2, string arg3, string arg4, string color1, string color2, string color3, string color4 )
		{
			try
			{
				this.NotificationText = string.Format( this.NotificationText, new object[]
				{
					this._bbcode( arg1, color1 ),
					this._bbcode( arg2, color2 ),
					this._bbcode( arg3, color3 ),
					this._bbcode( arg4, color4 )
				} );
			}
			catch ( Exception )
			{
				this.NotificationText = "Несоответвие строки локализации с реализацией. №" + this.NotificationTypeID;
				UnityEngine.Debug.Log( "Несоответвие строки локализации с реализацией." );
			}
		}

		/// <summary>
		/// "[-]" ends the color in effect, then the value is shown in its own color and the text
		/// color is reopened so template text after the placeholder keeps that color. Example:
		/// ("Axe", "ffffff") gives "[-][ffffff]Axe[-][FFE49C]".
		/// </summary>
		private string _bbcode( string value, string color = "ffffff" )
		{
			return string.Concat( new string[]
			{
				"[-][",
				color,
				"]",
				value,
				"[-][",
				this.GetTextColor(),
				"]"
			} );
		}

		/// <summary>
		/// Fills three placeholders: the stone name in item color, the class name from the stone's
		/// text provider in its class color, and the count in text color.
		/// </summary>
		private void StoneDumbReplacer( DictionaryInfo.Stone stone, MaterialClassType classType, int count = 1 )
		{
			this.DumbReplacer( stone.Name, StoneProvider.GetProviderByStone( stone ).TextProvider.ClassName( classType ), Helper.FormatNumberWithSeparator( ( double )count, ",", false ), this.GetItemColor(), this.GetColorByItemClass( classType ), this.GetTextColor() );
		}

		/// <summary>
		/// Two placeholders, name and count; classType is not used. skipTryParse is false, but the
		/// count is already formatted.
		/// </summary>
		private void FragmentDumbReplace( DictionaryInfo.Stone stone, MaterialClassType classType, int count )
		{
			this.DumbReplacer( stone.Name, Helper.FormatNumberWithSeparator( ( double )count, ",", false ), this.GetItemColor(), this.GetItemColor(), false );
		}

		/// <summary>
		/// Joins entries as "name [classColor](class label)[-] [textColor]xQ[-]", separated by ", "
		/// with none after the last. An empty array returns an empty string.
		/// </summary>
		private string MakeMaterialsString( SimpleJson.JSONArray matArray )
		{
			StringBuilder stringBuilder = new StringBuilder();
			for ( int i = 0; i < matArray.Count; i++ )
			{
				// Each entry needs "t" for the material id, "q" for quantity and "c" for class,
				// which indexes both the color and the class label.
				int materialId = matArray[ i ][ "t" ].AsInt;
				int quantity = matArray[ i ][ "q" ].AsInt;
				int classId = matArray[ i ][ "c" ].AsInt;
				stringBuilder.Append( ( string )Language.Materials.Name[ materialId ] ).Append( " [" ).Append( this.GetColorByItemClass( ( MaterialClassType )classId ) ).Append( "](" ).Append( ( string )Language.Forge_Dialog.Material_Types[ classId ] ).Append( ")[-]" ).Append( " [" + this.GetTextColor() + "]x" ).Append( quantity ).Append( "[-]" );
				if ( i != matArray.Count - 1 )
				{
					stringBuilder.Append( ", " );
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Same layout as MakeMaterialsString, but names and class labels come from the jewellery
		/// tables.
		/// </summary>
		private string MakeJewelsString( SimpleJson.JSONArray jewArray )
		{
			StringBuilder stringBuilder = new StringBuilder();
			for ( int i = 0; i < jewArray.Count; i++ )
			{
				int stoneId = jewArray[ i ][ "t" ].AsInt;
				int quantity = jewArray[ i ][ "q" ].AsInt;
				int classId = jewArray[ i ][ "c" ].AsInt;
				stringBuilder.Append( ( string )Language.Jewellery_Dialog.StoneName[ stoneId ] ).Append( " [" ).Append( this.GetColorByItemClass( ( MaterialClassType )classId ) ).Append( "](" ).Append( ( string )Language.Jewellery_Dialog.StoneClassType[ classId ] ).Append( ")[-]" ).Append( " [" + this.GetTextColor() + "]x" ).Append( quantity ).Append( "[-]" );
				if ( i != jewArray.Count - 1 )
				{
					stringBuilder.Append( ", " );
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Wraps the whole template; it uses the same color code that GetTextColor returns to
		/// _bbcode.
		/// </summary>
		protected virtual string SetTextWithMainColor( string text )
		{
			return "[FFE49C]" + text + "[-]";
		}

		/// <summary>
		/// Used where an argument is colored without _bbcode's reopening of the text color.
		/// </summary>
		protected virtual string SetTextWithItemColor( string text )
		{
			return "[ffffff]" + text + "[-]";
		}

		/// <summary>
		/// Outer color for the mass-use cases, applied after formatting.
		/// </summary>
		protected virtual string SetMultiItemNotificationText( string text )
		{
			return "[dca563]" + text + "[-]";
		}

		/// <summary>
		/// Same color as the main text; used for counts and times in the multi-item cases.
		/// </summary>
		protected virtual string SetCountText( string text )
		{
			return "[FFE49C]" + text + "[-]";
		}

		/// <summary>
		/// Default argument color passed to _bbcode in most cases.
		/// </summary>
		protected virtual string GetItemColor()
		{
			return "ffffff";
		}

		/// <summary>
		/// Color _bbcode reopens after each argument; it matches the one in SetTextWithMainColor,
		/// so text after a placeholder keeps the template's color.
		/// </summary>
		protected virtual string GetTextColor()
		{
			return "FFE49C";
		}

		/// <summary>
		/// Returns a six-digit hex code used inside the bracket tags; any class not listed gets the
		/// same code as Usual.
		/// </summary>
		protected virtual string GetColorByItemClass( MaterialClassType classType )
		{
			switch ( classType )
			{
				case MaterialClassType.Usual:
					return "ffffff";
				case MaterialClassType.Unusual:
					return "46870d";
				case MaterialClassType.Magic:
					return "1860aa";
				case MaterialClassType.Epic:
					return "84268f";
				case MaterialClassType.Legendary:
					return "efba00";
				case MaterialClassType.Simple:
					return "7d7d7d";
				default:
					return "ffffff";
			}
		}

		/// <summary>
		/// Uses the same codes as GetColorByItemClass for the matching tiers; unknown qualities
		/// fall back to the Usual code.
		/// </summary>
		protected virtual string GetColorByQuality( Braredex.Vikings.Server.API.Counselor.CounselorQuality quality )
		{
			switch ( quality )
			{
				case Braredex.Vikings.Server.API.Counselor.CounselorQuality.Simple:
					return "7d7d7d";
				case Braredex.Vikings.Server.API.Counselor.CounselorQuality.Usual:
					return "ffffff";
				case Braredex.Vikings.Server.API.Counselor.CounselorQuality.Unusual:
					return "46870d";
				case Braredex.Vikings.Server.API.Counselor.CounselorQuality.Magic:
					return "1860aa";
				case Braredex.Vikings.Server.API.Counselor.CounselorQuality.Epic:
					return "84268f";
				case Braredex.Vikings.Server.API.Counselor.CounselorQuality.Legendary:
					return "efba00";
				default:
					return "ffffff";
			}
		}

		/// <summary>
		/// Set once from "t"; also shown in the fallback message when formatting fails.
		/// </summary>
		public readonly int NotificationTypeID;

		/// <summary>
		/// True when the event carried a non-empty present list, or for type 94 a present or armor
		/// list.
		/// </summary>
		public bool isPresentsInclude;

		/// <summary>
		/// Final markup shown in the popup; keeps the colored template unformatted when a case
		/// fills nothing.
		/// </summary>
		public string NotificationText = string.Empty;

		/// <summary>
		/// Rewards in display order, including merged entries for type 105 and the derived
		/// counselor XP entries.
		/// </summary>
		public List<Data.PresentData> NotificationPresents = new List<Data.PresentData>();

		public List<Data.ArmorData> NotificationArmors = new List<Data.ArmorData>();

		/// <summary>
		/// Name of a sound to play; stays empty for types that set none.
		/// </summary>
		public string sound = string.Empty;
	}
}
