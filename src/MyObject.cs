/*
 * Base stats and combat math. AD rolls an attack value that may be a critical hit, GetDamage
 * subtracts a random defense and shows the loss through DamagePopupManager, and GetHeal adds HP up
 * to MaxHP. Rebirth refills HP.
 */
using UnityEngine;

public class MyObject : MonoBehaviour
{
    public enum AniState
    {
        IDLE, MOVE, ATTACK
    }

    public float MinAD;
    public float MaxAD;

    public float CRT;
    public float CRA;

    public float VP;


    public float MinDEF;
    public float MaxDEF;

    public float AR;

    public float MS;
    public float HP;
    public float MaxHP;

    public float AD
    {
        get
        {
            if (GetPer(CRT))
            {
                // Integer Range excludes its upper bound, hence the +1. MinAD 10 and MaxAD 25 roll
                // 10 to 25, and a critical with CRA 50 scales that to 15 to 37.5.
                return Random.Range(Mathf.FloorToInt(MinAD), Mathf.FloorToInt(MaxAD) + 1) * (1 + CRA * 0.01f);
            }
            else
            {
                return Random.Range(Mathf.FloorToInt(MinAD), Mathf.FloorToInt(MaxAD) + 1);
            }
        }
    }


    public virtual bool GetDamage(float _ad)
    {
        float dmg = _ad - Random.Range(MinDEF, MaxDEF);

        // When defense equals or exceeds the attack, HP is untouched, no popup appears and false
        // is returned.
        if (dmg <= 0) return false;
        HP -= dmg;
        if (HP < 0) HP = 0;
        DamagePopupManager.Call.CreateDamagePopUp(transform, Mathf.FloorToInt(dmg));

        return true;
    }


    public virtual void GetHeal(float _hp)
    {
        HP += _hp;
        // The negative number marks a heal on the popup. It shows the full amount even when the
        // cap below trims HP.
        DamagePopupManager.Call.CreateDamagePopUp(transform, -Mathf.FloorToInt(_hp));

        if (HP > MaxHP) HP = MaxHP;
    }

    public virtual void Rebirth() {
        HP = MaxHP;
    }

    bool GetPer(float _per)
    {
        // Integer roll from 0 to 100 inclusive, so _per 30 succeeds on 31 of the 101 outcomes.
        float roll = Random.Range(0, 101);

        if (roll <= _per)
        {
            return true;
        }
        return false;
    }
}
