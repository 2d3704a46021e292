/*
 * Floating damage number that tracks a world object horizontally in screen space, rises steadily,
 * and hides itself after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DamagePopup : MonoBehaviour {

    public int damage;
    public Text text;
    public RectTransform rectTransform;

    public Transform followTransform;

    public float timing = 1f;
    public float speed = 3f;

    // Use this for initialization
    void Start () {
        text = GetComponent<Text>();
        rectTransform = GetComponent<RectTransform>();
    }
	
	// Update is called once per frame
	void Update () {
        if (followTransform == null)
            return;

        // Follows the target's screen x a little above it, but keeps the popup's own y so the rise
        // builds up over time.
        Vector3 _t = GameCore.sharedCore.mainCamera.WorldToScreenPoint(followTransform.position + Vector3.up * 0.25f);
        _t.y = rectTransform.position.y;
        
        rectTransform.position = _t;

        // Rises speed pixels per second.
        rectTransform.Translate(Vector2.up * speed * Time.deltaTime);
    }

    /// <summary>
    /// Negative values are shown in yellow and others in red. The label always shows the absolute
    /// value.
    /// </summary>
    public void Init(Transform _toFollow, int _ad) {
        if (_ad < 0)
            text.color = Color.yellow;
        else
            text.color = Color.red;

        int _viewAD = Mathf.Abs(_ad);

        // Starts at the target's screen position, 0.25 units above it.
        rectTransform.position = GameCore.sharedCore.mainCamera.WorldToScreenPoint(_toFollow.position + Vector3.up * 0.25f);
        followTransform = _toFollow;
        text.text = string.Format("{0}", _viewAD);
        StartCoroutine(PopupUpdate());
    }


    IEnumerator PopupUpdate() {
        // The popup is disabled, not destroyed, after timing seconds.
        yield return new WaitForSeconds(timing);

        gameObject.SetActive(false);
    }
}
