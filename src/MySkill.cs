/*
 * A skill slot with charges and a cooldown. UseSkill spends a charge, fires TargetSkill and starts
 * the cooldown. Update counts the cooldown down and drains the icon fill, and AddSkill adds a
 * charge.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MySkill : MonoBehaviour
{
    public UnityEvent TargetSkill;

    float coolTime = 0;
    public float maxCoolTime;
    public Image iconImage;

    public float coolAngle {
        // Fraction of the cooldown remaining: with maxCoolTime 4 and 1 s passed, coolTime is 3 and
        // this gives 0.75.
        get { return coolTime / maxCoolTime; }
    }

    public Text StrNum;
    public int leftNum;

    // Start is called before the first frame update
    void Start()
    {
        iconImage.fillAmount = coolAngle;
        StrNum.text = string.Format("{0:0}", leftNum);
    }

    // Update is called once per frame
    void Update()
    {
        if (coolTime == 0) return;

        coolTime -= Time.deltaTime;
        // Clamping to exactly 0 lets the early return above stop further updates.
        if (coolTime < 0) coolTime = 0;

        iconImage.fillAmount = coolAngle;
    }

    public void AddSkill() {
        leftNum++;
        StrNum.text = string.Format("{0:0}", leftNum);
    }

    public void UseSkill() {
        // Does nothing when no charges are left or while the cooldown is running.
        if (leftNum <= 0) return;
        if (coolTime > 0) return;

        leftNum--;
        StrNum.text = string.Format("{0:0}", leftNum);
        TargetSkill.Invoke();
        coolTime = maxCoolTime;
    }
}
