/*
 * Writes HP, EXP and level values into HUD texts and fills the bars by scaling their width.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUI : MonoBehaviour {

    public Text levelText;

    public Text hpText;
    public Text expText;

    public Image hpImage;
    public Image expImage;

    public void SetHP(int hp, int maxhp) {
        hpText.text = hp.ToString() + " / " + maxhp;
        // 1f forces float division. hp 150 of 300 scales to 0.5, where integer division would give
        // 0.
        hpImage.transform.localScale = new Vector3(1f * hp / maxhp, 1f, 1f);
    }

    public void SetEXP(int exp, int maxEXP) {
        expText.text = exp.ToString() + " / " + maxEXP;
        expImage.transform.localScale = new Vector3(1f * exp / maxEXP, 1f, 1f);
    }

    public void SetLevel(int level) {
        levelText.text = "Lv. " + level;
    }

}
