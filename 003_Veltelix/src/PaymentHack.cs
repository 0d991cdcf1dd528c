/*
 * Removes its own component as soon as Unity wakes it.
 */
using UnityEngine;
using Braredex.Vikings.Server.API;

public class PaymentHack : MonoBehaviour {
    void Awake(){ Destroy(this);}
}
