using UnityEngine;

/// <summary>
/// The marker over the world map location that a navigation search pointed at; one is shared and
/// moves to the highlighted location.
/// </summary>
public class NavigationHighlightMarker : MonoBehaviour
{
	public KingdomLocation Target { get; private set; }

	public static NavigationHighlightMarker Create()
	{
		GameObject prefab = Resources.Load<GameObject>("ViewPrefabs/GlobalMap/NavigationHighlightMarker");
		GameObject go = prefab ? Instantiate(prefab) : new GameObject("NavigationHighlightMarker");
		return go.GetComponent<NavigationHighlightMarker>() ?? go.AddComponent<NavigationHighlightMarker>();
	}

	public void Attach(KingdomLocation location)
	{
		Target = location;
		Helper.AttachToParent(transform, location.transform);
		transform.localPosition = Vector3.zero;
		gameObject.SetActive(true);
	}
}
