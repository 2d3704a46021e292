/*
 * Floor selection screen. It labels up to eight buttons with the most recently reached floors and
 * loads the game scene asynchronously with a progress slider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectStage : MonoBehaviour {
    public Slider mySlider;

    // Use this for initialization
    void Start() {
        MAXStage = PlayerPrefs.GetInt("MaxFloor", 0);

        int t = 0;
        // Shows the eight floors ending at MaxFloor. MaxFloor 10 gives floors 3 to 10. MaxFloor 2
        // gives 0, 1 and 2.
        for (int i = Mathf.Max(0, MAXStage - 7); i <= MAXStage; i++) {
            stageButton[t++].Stage = i;
        }

        // Buttons left over are set to -1, which disables them.
        for (; t < stageButton.Length; t++) {
            stageButton[t].Stage = -1;
        }
    }

    public StageButton[] stageButton;

    int MAXStage;

    public void OnStageButtonClick() {
        StartCoroutine(LoadLevel());
    }


    IEnumerator LoadLevel() {
        // Loads the scene at build index 1 and copies its progress into the slider each frame
        // until it is done.
        AsyncOperation oper = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(1);

        while (true) {
            mySlider.value = oper.progress;

            yield return null;

            if (oper.isDone)
                break;
        }
    }
}
