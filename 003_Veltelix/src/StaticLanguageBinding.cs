using UnityEngine;

/// <summary>
/// A fixed text of the language file (Category.Word) put on this object at start and again each
/// time the language changes; subclasses say where it goes.
/// </summary>
public abstract class StaticLanguageBinding : MonoBehaviour
{
    public string Category = string.Empty;
    public string Word = string.Empty;

    protected virtual void Start()
    {
        LanguageInitializer.LanguageChanged += Translate;
        Translate();
    }

    protected virtual void OnDestroy()
    {
        LanguageInitializer.LanguageChanged -= Translate;
    }

    public void Translate()
    {
        TranslateInternal();
    }

    protected abstract void TranslateInternal();

    protected string GetText()
    {
        return LanguageHelper.Translate(Category, Word);
    }
}
