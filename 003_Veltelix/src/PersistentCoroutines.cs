using UnityEngine;

/// <summary>
/// Carries coroutines that must keep running whatever panel or view is open; it sits on the
/// CoreBase object, which is never destroyed.
/// </summary>
public class PersistentCoroutines : MonoBehaviour
{
}
