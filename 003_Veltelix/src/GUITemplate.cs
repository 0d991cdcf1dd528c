/*
 * Holds a single Template string on a game object, with no behaviour of its own.
 */
using UnityEngine;

public class GUITemplate : MonoBehaviour
{
    public string Template;
}
