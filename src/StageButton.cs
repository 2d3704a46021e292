/*
 * One floor button. Setting Stage relabels it, and clicking stores the chosen floor in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageButton : MonoBehaviour
{
    public Text myText;
    public Button myBt;
    public Image myImg;

    int stage;

    public int Stage {
        get {
            return stage;
        }

        set {
            stage = value;

            // Floor 0 is labelled "1", and floor n above 0 is labelled "Bn".
            if (stage == 0)
                myText.text = "1";

            else if (stage > 0)
                myText.text = "B" + stage;

            else {
                // A negative stage disables the button and marks it with a red X on black.
                myBt.enabled = false;
                myText.text = "X";
                myImg.color = Color.black;
                myText.color = Color.red;
            }
        }
    }


    public void OnClick() {
        // Saved as StartFloor for the scene that loads next.
        PlayerPrefs.SetInt("StartFloor", stage);
    }

}
