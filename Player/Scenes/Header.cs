using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Header
/// <para> Description: The header the menu scenes share: back, home and a localised title </para>
/// </summary>
public static class Header
{
    public static HeaderController Create(Component parent_, string titleKey_)
    {
        HeaderController header = Build.Script<HeaderController>(parent_, "Header");
        Build.Get<Text>(header, "_txtTitle").gameObject.AddComponent<LocalizeHelper>().localizeKey = titleKey_;
        return header;
    }
}
