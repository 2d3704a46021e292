/*
 * Loads the how-to-play scene at build index 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowHowtoplayScene : MonoBehaviour
{
    public void ShowHowtoplaySceneFunc() {
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
    }
}
