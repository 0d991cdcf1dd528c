/*
 * Wraps dignity traffic with the server. Two request methods send "act.lnd" and "act.snd" through
 * the inherited SendAndWait. Three listeners registered in the constructor turn incoming
 * "ndg.lst", "ndgn.add" and "ndgn.del" messages into public events. The Point overloads forward to
 * the integer overloads, with Z as the kingdom id.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Data;
namespace Server
{
 public class DignityPlugin : BasePlugin
 {
  public const string RQ_DIGNITIES = "act.lnd";

  public const string RS_DIGNITIES = "ndg.lst";

  public const string SET_DIGNITY = "act.snd";

  public const string DIGNITY_ADDED = "ndgn.add";

  public const string DIGNITY_REMOVED = "ndgn.del";

  public event ParameterHandler<EffectDignitiesEventData> DignitiesLoaded;

  public event ParameterHandler<SocketEventData> DignitiesAdded;

  public event ParameterHandler<SocketEventData> DignitiesRemoved;

  public DignityPlugin(ServerController server)
  {
   // The listener keys are literals equal to the constants above, so editing a constant does not
   // change what is listened for.
   server.AddServerEventListener("ndg.lst", DignitiesLoadedHandler);
   server.AddServerEventListener("ndgn.add", DignityAddedHandler);
   server.AddServerEventListener("ndgn.del", DignityRemovedHandler);
  }

  public void RequestDignities(bool unused, Point point, LocationType locationType)
  {
   // Point.Z is sent as the kingdom id "kid", and X and Y as the coordinates.
   RequestDignities(unused, point.Z, point.X, point.Y, locationType);
  }

  public void RequestDignities(bool unused, int kingdomId, int x, int y, LocationType locationType)
  {
   // The location type goes out as its underlying integer under "lid", and the bool goes out
   // unchanged under "u".
   global::Server.RequestBuilder request = RequestBuilder.Build("act.lnd").AddParam("u", unused).AddParam("kid", kingdomId)
    .AddParam("x", x)
    .AddParam("y", y)
    .AddParam("lid", (int)locationType);
   SendAndWait(request);
  }

  public void SetDignity(int targetId, int dignityId, Point point, LocationType locationType)
  {
   SetDignity(targetId, dignityId, point.Z, point.X, point.Y, locationType);
  }

  public void SetDignity(int targetId, int dignityId, int kingdomId, int x, int y, LocationType locationType)
  {
   global::Server.RequestBuilder request = RequestBuilder.Build("act.snd").AddParam("tid", targetId).AddParam("did", dignityId)
    .AddParam("kid", kingdomId)
    .AddParam("x", x)
    .AddParam("y", y)
    .AddParam("lid", (int)locationType);
   // Only the set request is flagged SingleInstance; the dignity list request above is not.
   request.SingleInstance = true;
   SendAndWait(request);
  }

  private void DignitiesLoadedHandler(SocketEventData data)
  {
   // With no subscribers the message is dropped, and no state is kept for later.
   if (DignitiesLoaded != null)
   {
    // Only the "dgn" entry of the payload is wrapped, while the added and removed events pass the
    // raw SocketEventData through.
    DignitiesLoaded(new EffectDignitiesEventData(data.Data["dgn"]));
   }
  }

  private void DignityAddedHandler(SocketEventData data)
  {
   if (DignitiesAdded != null)
   {
    DignitiesAdded(data);
   }
  }

  private void DignityRemovedHandler(SocketEventData data)
  {
   if (DignitiesRemoved != null)
   {
    DignitiesRemoved(data);
   }
  }
 }
}
