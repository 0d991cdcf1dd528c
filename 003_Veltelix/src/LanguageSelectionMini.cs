using UnityEngine;

/// <summary>
/// Popup list for choosing the interface language.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
public class LanguageSelectionMini : MonoBehaviour
{
  private UIPopupList mList;

  void Start () {
    // Must run before knownLanguages and currentLang are read below.
    LanguageInitializer.Init(null);

    // The change listener is added only at the end, after the initial value is set, so that
    // assignment cannot call ChangeLanguage.
    mList = GetComponent<UIPopupList>();

    // Copy the list of languages over to the UIPopupList
    if (LanguageInitializer.knownLanguages != null)
    {
      // Replaces any items set on the list with the known languages.
      mList.items.Clear();

      for (int i = 0, imax = LanguageInitializer.knownLanguages.Length; i < imax; ++i)
          mList.items.Add(LanguageInitializer.knownLanguages[i]);

      // Make sure the selection is set properly
      mList.value = LanguageInitializer.currentLang;
    }
    
    // Register an event listener so we know when the selection changes
    EventDelegate.Add(mList.onChange, OnChange);
  }

  // This function is called when the selection changes in our list
  void OnChange () { LanguageInitializer.ChangeLanguage(UIPopupList.current.value); }
}
