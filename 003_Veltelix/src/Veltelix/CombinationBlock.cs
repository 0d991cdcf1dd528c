/*
 * Adds a craft-complete effect to the combination block. The "CraftCompleteFX" child is cached
 * when game objects are set up. It is reset and hidden whenever a new material is chosen, then
 * shown and animated once the current material is crafted.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix {
public class CombinationBlock : global::CombinationBlock
{
    GameObject _completeEffectGameObject;

    protected override void InitGameObjects()
    {
        base.InitGameObjects();
        // Both overrides below read this cached object, so InitGameObjects must have run before
        // either of them.
        _completeEffectGameObject = Instance.transform.Find("CraftCompleteFX").gameObject;
    }

    public override void SetNewMaterial(int materialId, MaterialClassType classtype, int count)
    {
        _completeEffectGameObject.GetComponent<CraftCompleteEffect>().StartCraft();
        _completeEffectGameObject.SetActive(false);
        base.SetNewMaterial(materialId, classtype, count);
    }

    public override void  CraftCurrentMaterial()
    {
        _completeEffectGameObject.GetComponent<CraftCompleteEffect>().Init();
        base.CraftCurrentMaterial();
        // The object is activated before Play so that its Animator can run the "WorkShopFX" state.
        _completeEffectGameObject.SetActive(true);
        _completeEffectGameObject.GetComponent<Animator>().Play("WorkShopFX");
    }
}
}
