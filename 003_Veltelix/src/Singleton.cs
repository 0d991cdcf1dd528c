/*
 * Lazily finds and caches the scene's T instance, searching again whenever the cache is null or
 * destroyed.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T: MonoBehaviour
{
    private static T ms_Singleton = null;
    public static T Instance
    {
        get
        {
            if (!ms_Singleton)
            {
                ms_Singleton = (T)FindObjectOfType(typeof(T));
            }
            return ms_Singleton;
        }
    }
  
}
