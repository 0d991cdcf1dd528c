using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// A colour of alliance crests (an entry of "allianceCrestParts"."colorForms"): its own asset and
/// the crest forms drawn in it ("forms"), keyed by form id.
/// </summary>
public class CrestColor : ICrest
{
    public readonly Dictionary<int, CrestForm> Forms = new Dictionary<int, CrestForm>();

    public CrestColor(JSONNode json)
    {
        // Same fields as CrestForm and CrestIcon: "id" and "assetPath".
        Id = json["id"].AsInt;
        AssetId = json["assetPath"];

        var forms = json["forms"].AsArray;
        if (forms == null)
            return;

        foreach (JSONNode node in forms)
        {
            var form = new CrestForm(node);
            Forms[form.Id] = form;
        }
    }

    public int Id { get; private set; }

    public string AssetId { get; private set; }
}
