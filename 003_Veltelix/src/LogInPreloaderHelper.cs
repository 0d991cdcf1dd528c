/*
 * Declares a MonoBehaviour subclass with no fields or methods.
 */
using UnityEngine;


public class LogInPreloaderHelper : MonoBehaviour
{

}
