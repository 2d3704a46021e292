/*
 * Fills a stat explanation popup with a title and a description text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplainStatPopup : MonoBehaviour
{
    public int lastIndex = 0;

    public Text statTitle;
    public Text extraExplain;

    public void SetStat(string title, string extra) {
        statTitle.text = title;
        extraExplain.text = extra;
    }
}
