/*
 * Shows the known localization languages in a popup list and applies the chosen one as the active
 * language. Awake fills the list before Start adds the change handler, so the initial selection
 * never runs that handler.
 */
using UnityEngine;

/// <summary>
/// Language selection screen.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
    UIPopupList mList;

    void Awake()
    {
        mList = GetComponent<UIPopupList>();
        Refresh();
    }

    void Start()
    {
        EventDelegate.Add(mList.onChange, delegate () {
            Localization.resourceLanguage = UIPopupList.current.value;
        });
    }

    /// <summary>
    /// Refresh the drop-down list of languages.
    /// </summary>

    public void Refresh()
    {
        // With no languages known, the list keeps its old items.
        if (mList != null && Localization.knownLanguages != null)
        {
            mList.Clear();

            for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
            {
                mList.items.Add(Localization.knownLanguages[i]);
            }

            mList.value = Localization.resourceLanguage;
        }
    }
}
