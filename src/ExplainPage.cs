/*
 * Shows a how-to-play image with a "PAGE n / total" label, and pages forward and back with
 * wraparound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ExplainPage : MonoBehaviour
{
    public Text tPage;

    public Image showPage;
    public Sprite[] imageList;

    public int listNum = 0;

    void Start() {
        SetImage();
        SetText();
    }

    public void SetImage() {
        showPage.sprite = imageList[listNum];
    }

    public void SetText() {
        tPage.text = string.Format("PAGE {0} / {1}", listNum + 1, imageList.Length);
    }

    /// <summary>
    /// Past the last image, paging wraps to the first. With 3 images, Next from index 2 shows "PAGE
    /// 1 / 3".
    /// </summary>
    public void NextPage() {
        listNum++;

        if (listNum >= imageList.Length)
            listNum = 0;

        // Start is reused to refresh both the image and the label.
        this.Start();
    }

    public void PrevPage() {
        listNum--;

        if (listNum < 0)
            listNum = imageList.Length - 1;

        this.Start();
    }

    public void GoBack() {
        // Returns to the scene at build index 0.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
}
