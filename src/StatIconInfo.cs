/*
 * Shows one stat value in this icon's Text label, formatted by the icon's position in the STAT
 * enum. It also holds a touch flag and the name and explanation text that StatBackground reads for
 * its popup.
 */
using UnityEngine;
using UnityEngine.UI;

public enum STAT
{
    HP,
    AD,
    DEF,
    CRT,
    CRA,
    DRN,
    LV,
}

public class StatIconInfo : MonoBehaviour
{
    public Text data;
    public Image icon;

    public bool isTouching;

    [Header("Explain")]
    public string statName;

    [TextArea()]
    public string statExplain;

    /// <summary>
    /// The index is cast to STAT, so 0 to 6 each match a case, and any other index leaves the text
    /// unchanged. valueB is shown only for AD and DEF, so (1, 10, 15) displays "10 ~ 15".
    /// </summary>
    public void setData(int index, float valueA, float valueB = 0)
    {
        switch((STAT)index)
        {
            case STAT.HP:
                data.text = valueA.ToString();
                break;

            case STAT.AD:
                data.text = valueA.ToString() + " ~ " + valueB;
                break;

            case STAT.DEF:
                data.text = valueA.ToString() + " ~ " + valueB;
                break;

            case STAT.CRT:
                data.text = valueA.ToString() + '%';
                break;

            case STAT.CRA:
                data.text = valueA.ToString() + '%';
                break;

            case STAT.DRN:
                data.text = valueA.ToString() + '%';
                break;

            case STAT.LV:
                data.text = valueA.ToString();
                break;
        }
    }

    /// <summary>
    /// Sets the flag that StatBackground.Update checks every frame to decide whether the popup is
    /// shown.
    /// </summary>
    public void setTouchValue(bool touching)
    {
        isTouching = touching;
    }
}
