/*
 * Sends Facebook linking, login-id change and avatar requests through SendAndWait. It maps six
 * server message keys onto events. The three association outcomes carry the message wrapped in
 * FacebookEventData, while add, has-id and user-id-change signal with no data. The keys "fbc.add2"
 * and "fba.awp" each serve both as an outgoing request name and as a listened-for reply.
 */
using Data;
namespace Server
{
 public class FacebookPlugin : BasePlugin
 {
  public const string ADD = "fbc.add2";

  public const string USE_FB_AVATAR = "fba.upd";

  public const string CHANGE_USER_ID = "fba.awp";

  public const string ASSOCIATION_SUCCESS = "fbc.sca";

  public const string ALREADY_ASSOCIATED = "fbc.ara";

  public const string OTHER_ASSOCIATED = "fbc.apa";

  public const string HAS_FB_ID = "fbc.cnl";

  public event EmptyHandler OnAdd;

  public event ParameterHandler<FacebookEventData> OnSuccessAssociation;

  public event ParameterHandler<FacebookEventData> OnAlreadyAssociated;

  public event ParameterHandler<FacebookEventData> OnOtherAssociated;

  public event EmptyHandler OnHasFacebookId;

  public event EmptyHandler ChangeUserId;

  public FacebookPlugin(ServerController server)
  {
   // Each key gets one handler here; "fba.upd" has none, so the outcome of UseFBAvatar raises no
   // event.
   server.AddServerEventListener("fbc.add2", AddHandler);
   server.AddServerEventListener("fbc.sca", AssociationSuccessHandler);
   server.AddServerEventListener("fbc.ara", AlreadyAssociatedHandler);
   server.AddServerEventListener("fbc.apa", OtherAssociatedHandler);
   server.AddServerEventListener("fbc.cnl", HasFacebookIdHandler);
   server.AddServerEventListener("fba.awp", ChangeUserIdHandler);
  }

  private void ChangeUserIdHandler(SocketEventData data)
  {
   if (this.ChangeUserId != null)
   {
    this.ChangeUserId();
   }
  }

  /// <summary>
  /// Every optional argument is sent even when left at its default, so the server always receives
  /// all ten keys, with empty strings or zeros for unset ones.
  /// </summary>
  public void Add(string facebookId, string accessToken, string userName = "", long birthday = 0L, string city = "", string country = "", string email = "", string gender = "", int friendsCount = 0, string avatarURL = "")
  {
   global::Server.RequestBuilder request = RequestBuilder.Build("fbc.add2").AddParam("fid", facebookId).AddParam("fat", accessToken)
    .AddParam("fn", userName)
    .AddParam("bd", birthday)
    .AddParam("ct", city)
    .AddParam("cnt", country)
    .AddParam("em", email)
    .AddParam("gr", gender)
    .AddParam("fc", friendsCount)
    .AddParam("avu", avatarURL);
   SendAndWait(request);
  }

  public void ChangeLoginID(string lid)
  {
   // Uses the same "fba.awp" key that ChangeUserIdHandler listens for.
   global::Server.RequestBuilder request = RequestBuilder.Build("fba.awp").AddParam("lid", lid);
   SendAndWait(request);
  }

  public void UseFBAvatar(string facebookId, bool useFBAvatar = false)
  {
   // The flag is sent as 1 or 0, so the default false sends "av" = 1 only when true is passed.
   global::Server.RequestBuilder request = RequestBuilder.Build("fba.upd").AddParam("av", useFBAvatar ? 1 : 0).AddParam("fid", facebookId);
   SendAndWait(request);
  }

  private void AddHandler(SocketEventData data)
  {
   if (this.OnAdd != null)
   {
    this.OnAdd();
   }
  }

  private void AssociationSuccessHandler(SocketEventData data)
  {
   if (this.OnSuccessAssociation != null)
   {
    // The whole SocketEventData is wrapped, not just its Data dictionary.
    this.OnSuccessAssociation(new FacebookEventData(data));
   }
  }

  private void AlreadyAssociatedHandler(SocketEventData data)
  {
   if (this.OnAlreadyAssociated != null)
   {
    this.OnAlreadyAssociated(new FacebookEventData(data));
   }
  }

  private void OtherAssociatedHandler(SocketEventData data)
  {
   if (this.OnOtherAssociated != null)
   {
    this.OnOtherAssociated(new FacebookEventData(data));
   }
  }

  private void HasFacebookIdHandler(SocketEventData data)
  {
   if (this.OnHasFacebookId != null)
   {
    this.OnHasFacebookId();
   }
  }
 }
}
