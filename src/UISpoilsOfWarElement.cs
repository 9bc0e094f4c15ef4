/*
 * Sets a list row's own text to the translated name of a boss item or a weapon type, depending on
 * which Init overload is called.
 */
using TMPro;
using UnityEngine;

public class UISpoilsOfWarElement : MonoBehaviour
{
    public void Init(BossItem bossItem)
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        text.text = MyStrings.BossItemTranslator(bossItem);
    }

    public void Init(WeaponType weaponType)
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        text.text = MyStrings.WeaponTranslator(weaponType);
    }
}
