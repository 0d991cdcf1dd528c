/*
 * Shows a crafting effect. Init switches the object on, copies the textures of four target
 * image/class pairs into this object's own display textures and hides the result image. StartCraft
 * then shows the result image, and CompleteCraft switches the whole object off. OnDisable sends
 * every shutdown through CompleteCraft.
 */
using UnityEngine;

public class CraftCompleteEffect : MonoBehaviour
{
    public UITexture currentImage1;
    public UITexture currentClass1;
    public UITexture currentImage2;
    public UITexture currentClass2;
    public UITexture currentImage3;
    public UITexture currentClass3;
    public UITexture currentImage4;
    public UITexture currentClass4;

    public UITexture currentImageResult;
    public UITexture currentImageClassResult;

    public UITexture targetImage1;
    public UITexture targetClass1;
    public UITexture targetImage2;
    public UITexture targetClass2;
    public UITexture targetImage3;
    public UITexture targetClass3;
    public UITexture targetImage4;
    public UITexture targetClass4;

    public UITexture targetImageResult;
    public UITexture targetClassResult;

    public void Init()
    {
        gameObject.SetActive(true);
        // UnityEngine.Object's bool conversion fails both for an unassigned reference and for a
        // destroyed object. Only targetImage1 is tested here, so all the other current and target
        // texture fields must be assigned whenever it is. If one is missing, the copy below
        // throws.
        if (targetImage1)
        {
            currentImage1.mainTexture = targetImage1.mainTexture;
            currentClass1.mainTexture = targetClass1.mainTexture;

            currentImage2.mainTexture = targetImage2.mainTexture;
            currentClass2.mainTexture = targetClass2.mainTexture;

            currentImage3.mainTexture = targetImage3.mainTexture;
            currentClass3.mainTexture = targetClass3.mainTexture;

            currentImage4.mainTexture = targetImage4.mainTexture;
            currentClass4.mainTexture = targetClass4.mainTexture;

            currentClass4.mainTexture = targetClass4.mainTexture;
        }
        // The result image starts hidden on every Init, so StartCraft is what reveals it. Running
        // Init again hides it once more.
        if (targetImageResult)
            targetImageResult.gameObject.SetActive(false);
    }

    public void StartCraft()
    {       
        if (targetImageResult)
            targetImageResult.gameObject.SetActive(true);
    }
    public void EndCraft()
    {
        
    }
    public void CompleteCraft()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unity calls this however the object gets disabled, so CompleteCraft runs on every shutdown
    /// path, not only when called directly.
    /// </summary>
    void OnDisable()
    {
        CompleteCraft();
    }
}
