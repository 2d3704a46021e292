/*
 * Keeps the upgrade points in GameCore and shows the points left.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatWindow : MonoBehaviour
{
    private static StatWindow instance;

    public static StatWindow SW {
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

    public Text text;

    void Start()
    {
        // Shows the points that GameCore loaded.
        SetPoint(0);
    }

    /// <summary>
    /// Adds _point (negative to spend) and shows the points left.
    /// </summary>
    public void SetPoint(int _point)
    {
        GameCore.sharedCore.upgradePoint += _point;
        text.text = GameCore.sharedCore.upgradePoint.ToString();
    }
}
