/*
 * Declares a MonoBehaviour with no fields or behaviour of its own.
 */
using EZData;
using UnityEngine;

public class DumbScript : MonoBehaviour
{ }
