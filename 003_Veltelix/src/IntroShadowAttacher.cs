/*
 * Each frame, copies the shadow renderer's world-to-local matrix into this object's shared
 * material as _World2Receiver, doing nothing until Init supplies a renderer.
 */
using UnityEngine;

public class IntroShadowAttacher : MonoBehaviour {
    Renderer _shadow;

    public void Init(Renderer shadow) {
        _shadow = shadow;
    }

    void Update () {
        if (_shadow == null) {
            return;
        }

        GetComponent<Renderer>().sharedMaterial.SetMatrix("_World2Receiver", _shadow.worldToLocalMatrix);
    }
}
