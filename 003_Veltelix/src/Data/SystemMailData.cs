/*
 * Reads a system mail whose "t" (Title) and "ms" (Message) fields are strings that themselves
 * contain JSON. Nearly every property parses one of those strings again on each access and pulls a
 * single key. Some properties fall back from Message to Title, or to the user's location, when a
 * field is empty. Only User is cached, in _user. The same system mail therefore serves many
 * subtypes, each reading only the keys it needs.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;

namespace Data
{
    public class SystemMailData : BaseData
    {
        public SystemMailData(JSONNode data) : base(data)
        {
        }

        public string Title
        {
            get { return GetCachedString("t"); }
        }

        public string Message
        {
            get { return GetCachedString("ms"); }
        }

        public string RequestKey
        {
            // Parses Message on each call; an explicit string cast of the node extracts the key's
            // value.
            get { return (string) JSON.Parse(Message)["mkk"]; }
        }

        public double SilverBonus
        {
            get { return JSON.Parse(Message)["s"].AsDouble; }
        }

        public double ValorBonus
        {
            get { return JSON.Parse(Message)["v"].AsDouble; }
        }

        /// <summary>
        /// Reads the same "did" key as EffectDignityId, cast to the DignityId enum instead of a
        /// plain int.
        /// </summary>
        public DignityId DignityId
        {
            get { return (DignityId) JSON.Parse(Message)["did"].AsInt; }
        }

        public int EffectDignityId
        {
            get { return JSON.Parse(Message)["did"].AsInt; }
        }

        public string MessageText
        {
            get { return (string) JSON.Parse(Message)["m"]; }
        }

        public BindingService SocialService
        {
            get { return (BindingService) JSON.Parse(Message)["bs"].AsInt; }
        }

        public LocationType LocationType
        {
            get
            {
                // Parses Title when Message is empty, so subtypes that store their payload only in
                // Title still yield a location type.
                return (LocationType)JSON.Parse(String.IsNullOrEmpty(Message)? Title : Message)["lid"].AsInt;
            }
        }

        public int KingdomId
        {
            get
            {
                // 0 means not found yet; each fallback runs only while the result is still 0.
                int result = 0;

                if (!String.IsNullOrEmpty(Title))
                {
                    // The "kid" value is read as a string and parsed with Int32.Parse, so a Title
                    // of {"kid":"12"} gives 12. A non-numeric value throws FormatException instead
                    // of falling through.
                    result = (JSON.Parse(Title)["kid"] != null) ? Int32.Parse((string)JSON.Parse(Title)["kid"]) : 0;
                }
                if (result == 0 && !String.IsNullOrEmpty(Message))
                {
                    // Consulted only when Title gave no kingdom or gave 0.
                    result = (JSON.Parse(Message)["kid"] != null) ? Int32.Parse((string)JSON.Parse(Message)["kid"]) : 0;
                }
                if (result == 0 && User != null)
                {
                    // Last fallback: the kingdom from the user's city phantom point Z when one
                    // exists, otherwise from the user's location.
                    result = (User.CityPhantom != null) ? User.CityPhantom.Point.Z : User.Location.KingdomId;
                }
                return result;
            }
        }

        public WonderLocationState WonderState
        {
            // Reads "sid" from the Title JSON; SubType reads a different "sid", the one on the
            // mail node itself.
            get { return (WonderLocationState) JSON.Parse(Title)["sid"].AsInt; }
        }

        public int PositionX
        {
            // Expects "lx" in Title as a numeric string; a missing or non-numeric value makes
            // Int32.Parse throw.
            get { return Int32.Parse((string) JSON.Parse(Title)["lx"]); }
        }

        public int PositionY
        {
            get { return Int32.Parse((string) JSON.Parse(Title)["ly"]); }
        }

        public UserData DignityApplyLeader
        {
            // Builds a new UserData on every access from the "ldr" object inside Message.
            get { return new UserData(JSON.Parse(Message)["ldr"]); }
        }

        public uint Time
        {
            get { return GetCachedUInt("tm"); }
        }

        public DateTime Date
        {
            get { return Helper.UnixTimeToLocal(Time); }
        }

        public AllianceData Alliance
        {
            // Empty Message gives null rather than parsing an empty string.
            get { return String.IsNullOrEmpty(Message) ? null : new AllianceData(JSON.Parse(Message)["aln"]); }
        }

        public MessageCompetitionData CompetitionMessage
        {
            get { return new MessageCompetitionData(JSON.Parse(Message)); }
        }

        public StageCompetitionMessageData StageCompetitionMessage
        {
            get { return new StageCompetitionMessageData(JSON.Parse(Message)); }
        }
        
        /// <summary>
        /// Holds the User result after the first access.
        /// </summary>
        UserData _user;
        public UserData User
        {
            get
            {
                // Message takes precedence over Title; when both are empty, a UserData is built
                // from null. The result is cached either way, so later changes to Title or Message
                // are not reflected.
                return _user ?? (_user = new UserData(
                                             String.IsNullOrEmpty(Message)
                                                 ? (String.IsNullOrEmpty(Title) ? null : JSON.Parse(Title)["usr"])
                                                 : JSON.Parse(Message)["usr"]));
            }
        }

        public int RecipeId
        {
            // 0 when Message is empty.
            get { return String.IsNullOrEmpty(Message) ? 0 : JSON.Parse(Message)["rid"].AsInt; }
        }

        public SystemMailType SubType
        {
            get { return (SystemMailType)GetCachedInt("sid"); }
        }

        public Point OldLocationPoint
        {
            get
            {
                // Combines "ox" and "oy" from Message with KingdomId as the third coordinate, so
                // KingdomId's fallback chain applies here too.
                return new Point(Int32.Parse((string)JSON.Parse(Message)["ox"]), Int32.Parse((string)JSON.Parse(Message)["oy"]), KingdomId);
            }
        }

        public CompetitionThroneWinnerMailData ThroneWinnerData
        {
            get
            {
                // Hands the parsed Message to the throne winner reader; a new instance on every
                // access.
                return new CompetitionThroneWinnerMailData(JSON.Parse(Message));
            }
        }

        public int PrevOwnerId
        {
            get
            {
                // Checks both that Title is non-empty and that it has "poi" before reading, so a
                // missing key gives 0.
                return (String.IsNullOrEmpty(Title) || !JSON.Parse(Title).ContainsKey("poi")) ? 0 : JSON.Parse(Title)["poi"].AsInt;
            }
        }
    }
}
