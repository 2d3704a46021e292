/*
 * Pools health bars the same way as DamagePopupManager, but parents them under HpBarCanvas and
 * initializes each one by SendMessage("Init", target) instead of a typed call.
 */
using UnityEngine;

public class HPBarManager : MonoBehaviour
{
    private static HPBarManager instance;

    public static HPBarManager Call
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }

    public GameObject hpPopupPrefab;
    public GameObject[] popUps;

    public Transform HpBarCanvas;

    void Start()
    {
        for (int i = 0; i < popUps.Length; i++)
        {
            popUps[i] = Instantiate(hpPopupPrefab);
            popUps[i].transform.parent = HpBarCanvas;
            popUps[i].SetActive(false);
        }
    }
    /// <summary>
    /// The popup is returned so the caller can keep it; Monster holds its bar for its whole life
    /// and toggles it on enable and disable. Returns null when the pool is exhausted.
    /// </summary>
    public GameObject CreateHPPopUp(MyObject _toFollow)
    {
        GameObject popup = GetPopup();

        if (popup == null) return null;

        popup.SendMessage("Init", _toFollow);

        return popup;
    }

    public GameObject GetPopup()
    {
        for (int i = 0; i < popUps.Length; i++)
        {
            if (popUps[i] == null) return null;
            if (popUps[i].activeSelf) continue;

            popUps[i].SetActive(true);
            return popUps[i];
        }
        return null;
    }
}
