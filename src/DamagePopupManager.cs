/*
 * Keeps one scene-wide pool of damage number popups. Awake publishes the instance through Call.
 * Start fills the Inspector-sized popUps array with inactive copies of the prefab, placed under
 * the object named "Canvas". CreateDamagePopUp takes a free popup and passes it the target and
 * value through DamagePopup.Init.
 */
using UnityEngine;

public class DamagePopupManager : MonoBehaviour
{
    private static DamagePopupManager instance;

    public static DamagePopupManager Call {
        get { return instance; }
    }

    void Awake()
    {
        // Every Awake runs before any Start, so other objects can reach Call from their own Start.
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }

    public GameObject damagePopupPrefab;
    public GameObject[] popUps;

    void Start()
    {
        var canvas = GameObject.Find("Canvas").transform;
        for (int i = 0; i < popUps.Length; i++)
        {
            popUps[i] = Instantiate(damagePopupPrefab);
            popUps[i].transform.parent = canvas;
            popUps[i].SetActive(false);
        }
    }
    public void CreateDamagePopUp(Transform _toFollow, int hp)
    {
        GameObject popup = GetPopup();
        if (popup == null) return;
        popup.GetComponent<DamagePopup>().Init(_toFollow, hp);
    }

    /// <summary>
    /// Activates and returns the first inactive popup. It stops at the first null slot and returns
    /// null when all are in use, so hits beyond the pool size show no number.
    /// </summary>
    public GameObject GetPopup() {
        for (int i= 0; i < popUps.Length; i++) {
            if (popUps[i] == null) return null;
            if (popUps[i].activeSelf) continue;

            popUps[i].SetActive(true);
            return popUps[i];
        }
        return null;
    }
}
