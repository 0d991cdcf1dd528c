using UnityEngine;

/// <summary>
/// Holds no behavior; both callbacks are empty.
/// </summary>
public class PersistentCoroutines : MonoBehaviour {

    void Start () {
        
    }
    
    void Update () {
        
    }
}
