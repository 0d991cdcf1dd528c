/*
 * Turns "vps." server messages into one Changed event tagged add, update or remove, and sends the
 * vip activation request through SendAndWait.
 */
using HSServer;

/// <summary>
///   plugin for processing vip status actions
/// </summary>
public class VipStatusPlugin : Server.BasePlugin
{
    public const string VIP_STATUS_ADD = "vps.add";
    public const string VIP_STATUS_DELETE = "vps.del";
    public const string VIP_STATUS_UPDATE = "vps.upd";
    public const string ADD_VIP_STATUS = "act.vps";

    /// <summary>
    /// Registers three listeners. The "act.vps" command is only sent, not listened for here.
    /// </summary>
    public VipStatusPlugin(Server.ServerController server)
    {
        server.AddServerEventListener(VIP_STATUS_ADD, VipStatusAddHandler);
        server.AddServerEventListener(VIP_STATUS_UPDATE, VipStatusUpdateHandler);
        server.AddServerEventListener(VIP_STATUS_DELETE, VipStatusRemoveHandler);
    }

    /// <summary>
    ///   Activate vip
    /// </summary>
    /// <param name="id"> Vip id </param>
    public void ActivateVip(int id)
    {
        SendAndWait(global::Server.RequestBuilder.Build(VipStatusPlugin.ADD_VIP_STATUS).AddParam("id", id));
    }

    /// <summary>
    ///   Event changed vip status 'Constant.Events.Responses.VIP_STATUS_CHANGE'
    /// </summary>
    public event UpdateHandler<VipStatusEventData> Changed;

    /// <summary>
    /// The add and update handlers wrap the whole message in VipStatusEventData and differ only in
    /// the UpdateTypes value.
    /// </summary>
    private void VipStatusAddHandler(Server.SocketEventData data)
    {
        if (Changed != null) Changed(UpdateTypes.Add, new VipStatusEventData(data));
    }

    private void VipStatusUpdateHandler(Server.SocketEventData data)
    {
        if (Changed != null) Changed(UpdateTypes.Update, new VipStatusEventData(data));
    }

    /// <summary>
    /// Passes null instead of event data, unlike the add and update handlers, so Changed
    /// subscribers must handle a null argument on Remove.
    /// </summary>
    private void VipStatusRemoveHandler(Server.SocketEventData data)
    {
        if (Changed != null) Changed(UpdateTypes.Remove, null);
    }
}
