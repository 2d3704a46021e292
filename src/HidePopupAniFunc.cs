/*
 * Opens and closes a popup by setting the Animator's UP flag.
 */
using UnityEngine;

public class HidePopupAniFunc : MonoBehaviour
{
    public Animator aniController;

    public void OpenWindow() {
        aniController.SetBool("UP", true);
    }

    public void CloseWindow() {
        aniController.SetBool("UP", false);
    }
}
