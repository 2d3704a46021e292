/*
 * Rocks that open when a player uses them. They become trigger colliders shortly after opening, so
 * the player can pass through, and close again once the player walks out.
 */
using UnityEngine;
using System.Collections;

public class Rock : MonoBehaviour {

    Animator aniController;
    Collider myCollider;
    bool isOpen = false;

    // Use this for initialization
    void Start () {
        aniController = GetComponent<Animator>();
        myCollider = GetComponent<Collider>();
    }
	
    /// <summary>
    /// Repeated calls while open do nothing.
    /// </summary>
    public void OpenRock() {
        if (isOpen == true)
            return;

        isOpen = true;

        aniController.SetBool("OPEN", true);
        StopAllCoroutines();
        // With aniTime 1, the collider turns into a trigger 0.7 s later.
        StartCoroutine(AnimationCallback(1, true));

    }

    public void CloseRock() {
        if (isOpen == false)
            return;

        isOpen = false;

        aniController.SetBool("OPEN", false);
        StopAllCoroutines();
        StartCoroutine(AnimationCallback(1, false));
    }

    /// <summary>
    /// Changes the collider partway through the animation instead of at the start.
    /// </summary>
    IEnumerator AnimationCallback(float aniTime, bool triggerOn) {
        yield return new WaitForSeconds(aniTime * 0.7f);

        myCollider.isTrigger = triggerOn;
    }

    /// <summary>
    /// Only fires while the collider is a trigger, meaning after opening, so leaving the area
    /// closes the rock.
    /// </summary>
    public void OnTriggerExit(Collider coll) {
        if (coll.CompareTag("Player")) {
            CloseRock();
        }
    }

}
