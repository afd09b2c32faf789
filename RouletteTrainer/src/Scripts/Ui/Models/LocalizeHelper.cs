/*
 * Sets the sibling Text to the localized string for localizeKey at Start; Refresh reads the string
 * again whenever it is called.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizeHelper : MonoBehaviour
{
    public string localizeKey;

    private Text _txt;

    private void Awake()
    {
        _txt = GetComponent<Text>();
    }

    private void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        // Does nothing if called before Awake has fetched the Text.
        if (_txt == null) { return; }
        _txt.text = StringLibraryManager.Instance.GetLocalization(localizeKey);
    }
}
