/*
 * Health bar that stays over a unit on screen and hides itself once the unit is gone or inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPBarPopup : MonoBehaviour {

    MyObject followUnit;
    public Transform followPos;
    public Image image;
    public Text hpText;

    public void Init(MyObject _followUnit) {
        followUnit = _followUnit;
        followPos = followUnit.transform;
        image.color = Color.red;

        UpdateBar();
    }

    /// <summary>
    /// Must be called by other code whenever HP changes. This class only updates the position
    /// itself.
    /// </summary>
    public void UpdateBar() {

        if (followPos == null) {
            gameObject.SetActive(false);
            return;
        }

        if (!followPos.gameObject.activeSelf) {
            gameObject.SetActive(false);
            return;
        }

        // The bar's width is the HP fraction. At 75 of 300 HP it is scaled to 0.25.
        image.transform.localScale = new Vector3(1f * followUnit.HP / followUnit.MaxHP, 1f, 1f);

        hpText.text = Mathf.FloorToInt(followUnit.HP).ToString() + " / " + Mathf.FloorToInt(followUnit.MaxHP);
    }

    void FixedUpdate() {

        if (followPos == null) {
            gameObject.SetActive(false);
            return;
        }

        if (!followPos.gameObject.activeSelf) {
            gameObject.SetActive(false);
            return;
        }

        // Placed 0.4 units above the unit, converted to screen coordinates.
        transform.position = GameCore.sharedCore.mainCamera.WorldToScreenPoint(followPos.position + Vector3.up * 0.4f);

    }
}
