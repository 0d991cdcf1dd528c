/*
 * Wraps one chat message. Sender details come from JSON getters, while the kingdom ids and send
 * time are read once in the constructor. UpdateName and UpdatePhantom write into the JSON and then
 * raise NameUpdateEvent. The nested payload is parsed from the "md" string only when first
 * requested.
 */
using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Capture;
using SimpleJson;

// ReSharper disable once CheckNamespace
namespace Data
{
	public class ChatData : BaseData
	{
		private ChatMessageData _messageData;

        // Событие вызывается когда происходит обновление имени потому что компоненты чата
        // не автоматически обновляют имена собеседников при их смене
        public event EmptyHandler NameUpdateEvent;

		public ChatData( JSONNode data ) : base(data)
		{
		    // Prefers "mkid" and falls back to "kid" when that reads as zero.
		    KingdomId = data["mkid"].AsInt;
            if (KingdomId == 0)
            {
                KingdomId = data["kid"].AsInt;
            }
			BaseKingdomId = data["mbid"].AsInt;
			// "t" holds seconds since the Unix epoch. The built DateTime has unspecified kind,
			// which ToLocalTime treats as UTC; for example, t = 3600 becomes one hour past the
			// epoch, shifted into local time.
			Time = new DateTime(1970, 1, 1).AddSeconds(data["t"].AsDouble).ToLocalTime();
		}

		public int UserId { get { return GetCachedInt("uid"); } }
		
		public int Fraction { get { return GetCachedInt("fid"); } }
		
		public string FirstName 
        { 
            get { return GetCachedString("fn"); }
			private set { SetCached("fn", value); }
        }

		
		public string LastName { get { return GetCachedString("ln"); } }
		
		public string Photo { get { return GetCachedString("ph"); } }

		
		public bool IsVip { get { return GetCachedBool("v"); } }
		
		public int VipLevel { get { return GetCachedInt("vl"); } }
		
		public int AllianceId { get { return GetCachedInt("aid"); } }
		
		public string AllianceTag { get { return GetCachedString("at"); } }

		public int BaseKingdomId { get; private set; }
		
		public int KingdomId { get; private set; }
		
		public bool HasPhantom 
        {
            get { return GetCachedBool("p"); }
			private set { SetCached("p", value); }
        }

		
		public DateTime Time { get; private set; }
		
		public ChatRoomType RoomType { get { return (ChatRoomType)GetCachedInt("rid"); } }
		
		public int RoomId { get { return GetCachedInt("id"); } }
		
		public string Message { get { return GetCachedString("m"); } }

		public ChatMessageData MessageData
		{
			// Parsed on first access and then kept; when Parse returns null an empty JSONClass is
			// used, so callers get a wrapper rather than null.
			get { return _messageData ?? (_messageData = new ChatMessageData(JSON.Parse(GetCachedString("md")) ?? new JSONClass())); }
		}

		public CaptureType CaptureType { get { return (CaptureType) GetCachedInt("ct"); } }

        /// <summary>
        /// The event fires after the JSON changes, so handlers that read FirstName or HasPhantom
        /// see the new value.
        /// </summary>
        public void UpdateName(string name)
        {
			FirstName = name;
			if (NameUpdateEvent != null)
				NameUpdateEvent();
        }
        
        public void UpdatePhantom(bool value)
        {
			HasPhantom = value;
			if (NameUpdateEvent != null)
				NameUpdateEvent();
        }
	}
}
