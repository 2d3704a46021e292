/*
 * Loads a '%'-separated stat string from PlayerPrefs and writes it into seven StatIconInfo labels
 * at Start. Each frame it shows an explanation popup beside the first icon that reports a touch.
 * Awake registers this object as the shared instance, and OnDestroy clears it. The popup starts
 * hidden, and popUp.lastIndex remembers which icon it was last placed for.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StatBackground : MonoBehaviour
{
    /// <summary>
    /// Holds this object from Awake until OnDestroy, so call returns null before Awake or after
    /// destruction.
    /// </summary>
    private static StatBackground instance;

    public StatIconInfo[] statIconInfo;

    public ExplainStatPopup popUp;
    private RectTransform popUpTransform;

    public static StatBackground call
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    // Start is called before the first frame update
    void Start()
    {
        popUp.gameObject.SetActive(false);
        // Cached once here so ActivePopup can change the popup's pivot and position.
        popUpTransform = popUp.GetComponent<RectTransform>();

        UpdateStat();
    }

    void UpdateStat()
    {
        // With the default, splitting on '%' yields seven parts: "300", "10/15", "5/7", "0/100",
        // "0/175", "0/100", "1". The first and last parts are single numbers, and the middle five
        // are 'A/B' pairs.
        string stats = PlayerPrefs.GetString("STATstr", "300%10/15%5/7%0/100%0/175%0/100%1");

        string[] stat = stats.Split('%');

        float valueA = 0;
        float valueB = 0;

        float.TryParse(stat[0], out valueA);
        statIconInfo[0].setData(0 ,valueA);
        

        // Parts 1 to 5 hold two values each, so the default part 1, "10/15", gives AD the values
        // 10 and 15.
        for (int i = 1; i < 6; i++)
        {
            string[] value = stat[i].Split('/');
            float.TryParse(value[0], out valueA);
            float.TryParse(value[1], out valueB);

            statIconInfo[i].setData(i, valueA, valueB);
        }

        float.TryParse(stat[6], out valueA);
        statIconInfo[6].setData(6, valueA);

    }

    // Update is called once per frame
    void Update()
    {
        bool reset = false;

        // Only the first touched icon in array order opens the popup; if no icon is touched, the
        // popup is hidden below.
        for (int i = 0; i < statIconInfo.Length; i++)
        {
            if(statIconInfo[i].isTouching)
            {
                ActivePopup(i);
                reset = true;
                break;
            }
        }

        if(!reset)
        {
            if (popUp.gameObject.activeSelf)
            {
                popUp.gameObject.SetActive(false);
            }
        }
    }

    void ActivePopup(int index)
    {
        if (!popUp.gameObject.activeSelf)
        {
            popUp.gameObject.SetActive(true);
        }

        // Returns early for the same icon, since the popup is already placed and filled for it.
        if(popUp.lastIndex == index)
        {
            return;
        }

        popUp.lastIndex = index;

        // For icons 0 to 3 the popup hangs down from its top-right corner; for later icons its
        // bottom-right corner is anchored, so it extends upward.
        if(index <= 3)
        {
            popUpTransform.pivot = new Vector2(1, 1);
        }
        else
        {
            popUpTransform.pivot = new Vector2(1, 0);
        }

        popUpTransform.localPosition = statIconInfo[index].transform.localPosition;

        popUp.SetStat(statIconInfo[index].statName, statIconInfo[index].statExplain);
    }
}
