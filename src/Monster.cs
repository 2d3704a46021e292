/*
 * An enemy that guards its spawn point. Each fixed step it attacks the player within AR, chases
 * while the player is both near and not too far from originPos, and otherwise walks home. The
 * attack and the walk home run as coroutines that set stopUpdate, so FixedUpdate makes no new
 * decision until they finish. OnEnable rescales stats to the current floor, refills HP and shows
 * the health bar, so a pooled monster is fresh on each reuse. Death pays experience to the player
 * and deactivates the monster.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class Monster : MyObject {
    public Vector3 originPos;

    public MonsterFSM fsmState;
    public enum MonsterFSM {
        MOVE, ATTACK, BACK, IDLE
    }

    /// <summary>
    /// Chase range; together with AR it also limits how far from originPos the player can be
    /// followed.
    /// </summary>
    public float FR;
    public Animation ani;

    Player TO;

    public float priceExp;

    public AudioSource audioSource;
    public AudioClip attackSound;

    public HPBarPopup hpBar;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        ani = GetComponentInChildren<Animation>();
        TO = GameCore.sharedCore.player;

        
        // The bar is requested here, after the first OnEnable has already run, which is why
        // OnEnable and OnDisable check hpBar for null.
        hpBar = HPBarManager.Call.CreateHPPopUp(this).GetComponent<HPBarPopup>();
    }

    private void OnEnable()
    {
        fsmState = MonsterFSM.IDLE;
        // Stats must be set before Rebirth, which copies MaxHP into HP.
        SetStatWithLevel(GameCore.sharedCore.floor);
        Rebirth();

        priceExp = (GameCore.sharedCore.floor * 0.8f) + 1;

        // Deactivating the object stops its running coroutines, so the flags they would have
        // cleared are reset here.
        stopUpdate = false;
        attackForward = false;

        if (hpBar != null)
        {
            if (!hpBar.gameObject.activeSelf)
            {
                hpBar.gameObject.SetActive(true);
            }
            hpBar.UpdateBar();
        }
    }
    private void OnDisable()
    {
        if (hpBar != null)
        {
            hpBar.gameObject.SetActive(false);
        }
    }

    void SetStatWithLevel(int _level) {
        // Each floor multiplies the stats by 1.05. At floor 10 the factor is about 1.63, so MaxHP
        // is about 163 and MinAD about 16.3.
        MinAD = 10 * Mathf.Pow(1.05f, _level);
        MaxAD = 25 * Mathf.Pow(1.05f, _level);

        MinDEF = 5 * Mathf.Pow(1.05f, _level);
        MaxDEF = 8 * Mathf.Pow(1.05f, _level);

        MaxHP = 100 * Mathf.Pow(1.05f, _level);
    }

    public bool stopUpdate;
    public bool attackForward;

    private void FixedUpdate()
    {
        if (!TO.gameObject.activeSelf) {
            return; 
        }

        // Keeps the monster facing the player during an attack, even while stopUpdate blocks
        // everything below.
        if (attackForward) {
            transform.forward = TO.transform.position - transform.position;
        }

        if (stopUpdate) return;

        float originToTargetDist = Vector3.Distance(originPos, TO.transform.position);
        float targetDist = Vector3.Distance(transform.position, TO.transform.position);

        // With FR 10 and AR 2, the monster chases a player up to 10 away from itself, but only
        // while the player is under 8 from originPos; otherwise it heads home.
        if (targetDist <= AR)
        {
            Attack();
        }
        else if (targetDist <= FR && originToTargetDist < FR - AR)
        {
            UpdateMove();
        }
        else
        {
            GoBack();
        }
    }

    void UpdateMove()
    {
        if (fsmState != MonsterFSM.MOVE) {
            fsmState = MonsterFSM.MOVE;
            ani.CrossFade("Walk");
        }

        transform.forward = (TO.transform.position - transform.position).normalized;
        transform.position += transform.forward * MS * Time.fixedDeltaTime;

    }

    void Attack()
    {
        if (stopUpdate) return;

        transform.forward = (TO.transform.position - transform.position).normalized;

        StartCoroutine(attack());    
        
       
    }
    /// <summary>
    /// Timing: a 0.5 s wind-up, then the sound, damage 0.8 s after the start, then 0.53 s of
    /// recovery, so the monster is locked for about 1.33 s.
    /// </summary>
    IEnumerator attack()
    {
        stopUpdate = true;
        attackForward = true;


        ani.CrossFade("Attack1h1");
        fsmState = MonsterFSM.ATTACK;

        yield return new WaitForSeconds(0.5f);
        audioSource.PlayOneShot(attackSound);

        yield return new WaitForSeconds(0.3f);

        float ad = AD;
        TO.GetDamage(ad);
        

        // Heals VP percent of the rolled attack, not of the damage dealt, and only when that is at
        // least 1; ad 20 with VP 10 heals 2.
        if (VP * 0.01f * ad >= 1)
        {
            GetHeal(ad * 0.01f * VP);
        }

        yield return new WaitForSeconds(0.53f);

        ani.CrossFade("Idle1");

        fsmState = MonsterFSM.IDLE;

        stopUpdate = false;
        attackForward = false;
    }

    void GoBack()
    {
        // Nothing to do when already idle at home. The walk home clears stopUpdate only at its
        // end, so the monster ignores the player until it is back.
        if (fsmState == MonsterFSM.IDLE && transform.position == originPos) return;
        if (stopUpdate) return;

        StartCoroutine(goBack());
            
        
    }
    IEnumerator goBack() {
        stopUpdate = true;
        fsmState = MonsterFSM.BACK;

        transform.forward = (originPos - transform.position).normalized;
        ani.CrossFade("Walk");

        // Moves MS per second each fixed step until within 0.05, then snaps exactly onto originPos
        // so the equality check in GoBack can hold.
        while (Vector3.Distance(transform.position, originPos) > 0.05f)
        {
            transform.position += transform.forward * MS * Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        ani.CrossFade("Idle1");
        transform.position = originPos;
        fsmState = MonsterFSM.IDLE;
        stopUpdate = false;
    }

    public override bool GetDamage(float _ad)
    {
        bool res = base.GetDamage(_ad);
        hpBar.UpdateBar();
        // The base class clamps HP at 0, so this exact comparison catches death. Experience is
        // paid before deactivation, which also hides the bar through OnDisable.
        if (HP == 0)
        {
            TO.SetExp(priceExp);

            gameObject.SetActive(false);
        }

        return res;
    }

}
