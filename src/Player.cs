/*
 * Drives the player character from stats loaded out of PlayerPrefs through movement, dashing,
 * attacking, healing and levelling, and writes the stats back in the same text format. Input code
 * calls SetWay every physics step, and FixedUpdate consumes that direction. Rush, Attack and the
 * attack coroutine share the DontMove flag, so while one is running movement and new actions are
 * blocked. Every HP, EXP or level change is mirrored to GameCore's stat UI. Disabling the object
 * on death fires onDeath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Player : MyObject
{

    // Values
    public int level = 1;
    public float MaxEXP = 1;
    public Vector3 way = Vector3.zero;
    public float movePower = 1;

    // Components
    public Animator aniController;
    public Rigidbody rigidBody;
    public AudioSource audioSource;

    public AudioClip attackSound;
    public AudioClip bombSound;

    // Etc
    public AniState aniState;
    public MyObject TO;

    /// <summary>
    /// Progress toward MaxEXP, which is level squared.
    /// </summary>
    public float EXP;

    public bool DontMove;

    public float rushLength;
    public float rushSpeed;

    public GameObject bombEffect;


    public UnityEvent onDeath;


    /// <summary>
    /// Gaining enough EXP to reach MaxEXP only levels up once, and the surplus is not carried over.
    /// At level 3 (MaxEXP 9) with EXP 7, gaining 5 gives level 4 with EXP 0.
    /// </summary>
    public void SetExp(float _exp) {
        if (EXP + _exp >= MaxEXP) {
            LevelUp();
        }
        else {
            EXP += _exp;
        }

        GameCore.sharedCore.statUI.SetEXP((int)EXP, (int)MaxEXP);
    }

    void LevelUp() {
        EXP = 0;
        SetLevel(level + 1);

        // Upgrade points come from StatWindow, which is given the new level.
        StatWindow.SW.SetPoint(level);
    }

    void SetLevel(int _level) {
        EXP = 0;
        level = _level;
        // Level 4 needs 16 EXP.
        MaxEXP = level * level;

        GameCore.sharedCore.statUI.SetLevel(level);
    }

    private void Start() {
        
        audioSource = GetComponent<AudioSource>();

        aniController = GetComponent<Animator>();
        rigidBody = GetComponent<Rigidbody>();

        aniState = AniState.IDLE;

        getSTAT();

        // Adding zero EXP refreshes the EXP bar without changing progress.
        SetExp(0);
        GameCore.sharedCore.statUI.SetHP((int)HP, (int)MaxHP);

    }

    public void getSTAT() {

        // Format is HP%MinAD/MaxAD%MinDEF/MaxDEF%CRT/cap%CRA/cap%VP/cap%level, matching what
        // SaveData writes. Only the first value of the CRT, CRA and VP groups is read.
        string t_str = PlayerPrefs.GetString("STATstr", "300%10/15%5/7%0/100%0/175%0/100%1");

        string[] tempStr = t_str.Split('%');

        float.TryParse(tempStr[0], out HP); MaxHP = HP;

        string[] aTempStr = tempStr[1].Split('/');

        float.TryParse(aTempStr[0], out MinAD);
        float.TryParse(aTempStr[1], out MaxAD);

        aTempStr = tempStr[2].Split('/');

        float.TryParse(aTempStr[0], out MinDEF);
        float.TryParse(aTempStr[1], out MaxDEF);


        aTempStr = tempStr[3].Split('/');

        float.TryParse(aTempStr[0], out CRT);

        aTempStr = tempStr[4].Split('/');

        float.TryParse(aTempStr[0], out CRA);

        aTempStr = tempStr[5].Split('/');

        float.TryParse(aTempStr[0], out VP);



        // Parsed as an int, so the level group must have no '/' part.
        int.TryParse(tempStr[6], out level);

        SetLevel(level);

    }

    void FixedUpdate() {
        UpdatePos();
    }

    /// <summary>
    /// The direction lasts for one physics step only, because UpdatePos clears it after moving. The
    /// caller has to keep sending it every step.
    /// </summary>
    public void SetWay(Vector3 _way) {
        way = _way;
        movePower = GameCore.sharedCore.joyStick.power;
    }

    void UpdatePos() {
        if (DontMove) return;

        if (way == Vector3.zero) {
            if (aniState == AniState.MOVE) {
                aniState = AniState.IDLE;
                aniController.SetBool("MOVE", false);
            }
        }
        else {
            // Faces the input direction, then moves MS units per second scaled by joystick power.
            transform.forward = way;
            transform.position += transform.forward * MS * Time.fixedDeltaTime * movePower;

            if (aniState == AniState.IDLE) {
                aniState = AniState.MOVE;
                aniController.SetBool("MOVE", true);
            }

            // Clearing here makes the player stop, and fall back to IDLE on the next step, as soon
            // as input stops arriving.
            way.Set(0, 0, 0);
            movePower = 1;
        }
        
    }

    public void Rush() {
        // A dash can only start while walking, and never during another dash or an attack.
        if (aniState == AniState.MOVE && !DontMove) {
            StartCoroutine(rushCoroutine());
        }
    }

    IEnumerator rushCoroutine() {
        Vector3 origin = transform.position;
        float length = rushLength;

        RaycastHit hit;
        // The ray starts 0.2 above the feet and looks 10% past the dash length. A hit shortens the
        // dash so it ends 10% of rushLength short of the obstacle. With rushLength 5 and a hit at
        // 3, the dash is 2.5.
        if (Physics.Raycast(origin + new Vector3(0f, 0.2f, 0f), transform.forward, out hit, rushLength * 1.1f)) {
            length = hit.distance - rushLength * 0.1f;
        }

        // No dash happens when the free space is 10% of rushLength or less.
        if (length > rushLength * 0.1f) {
            this.DontMove = true;

            float moveLength = 0.0f;

            while (true) {
                // On overshoot the player snaps to the exact end point, so the final step never
                // passes it.
                if (moveLength > length) {
                    transform.position = origin + transform.forward * length;
                    break;
                }

                Debug.DrawLine(transform.position, transform.position + transform.forward * rushSpeed * Time.fixedDeltaTime, Color.red, 3f);
                transform.position += transform.forward * rushSpeed * Time.fixedDeltaTime;
                moveLength += Time.fixedDeltaTime * rushSpeed;

                yield return new WaitForFixedUpdate();
            }

            this.DontMove = false;
        }
    }

    public void Attack() {
        if (DontMove) return;

        // Facing and target are set before the fallbacks. An enemy in range takes priority, then
        // an item, then a rock.
        SetTarget();

        if (this.TO == null && CheckItem())
            return;

        if (this.TO == null && CheckRock())
            return;

        StartCoroutine(attackCoroutine());
    }

    IEnumerator attackCoroutine() {
        
        this.aniState     = AniState.ATTACK;
        this.DontMove     = true;

        this.aniController.SetTrigger("ATTACK");

        audioSource.PlayOneShot(attackSound);

        // Damage lands 0.5 s into the swing, then there is 0.3 s of recovery before control
        // returns.
        yield return new WaitForSeconds(0.5f);

        SendDamage();

        yield return new WaitForSeconds(0.3f);

        this.aniState     = AniState.IDLE;
        this.aniController.SetBool("MOVE", false);
        this.DontMove     = false;

    }
        
    public void SetTarget() {
        this.TO = EnemyManager.EM.GetEnemyRaycast(transform.position, AR);

        if (this.TO == null) return;

        // Turns to face the chosen enemy.
        transform.forward = (TO.transform.position - transform.position).normalized;
    }

    public void SendDamage() {

        if (this.TO == null) return;

        Debug.DrawLine(transform.position, TO.transform.position, Color.green, 2f);

        float ad = AD;

        this.TO.GetDamage(ad);

        // Life steal is VP percent of the attack. It is applied only when it would be at least one
        // point.
        if (VP * 0.01f * ad >= 1f) {
            GetHeal(AD * 0.01f * VP);
            GameCore.sharedCore.statUI.SetHP((int)HP, (int)MaxHP);
        }
    }

    public bool CheckRock() {
        // Rock Check
        Rock rock = RockManager.RM.GetRockRaycast(transform.position, AR);
        if (rock == null)
            return false;

        rock.OpenRock();

        return true;
    }

    public bool CheckItem() {
        // Item Check
        MyItem item = ItemManager.IM.GetItemRaycast(transform.position, AR);
        if (item == null)
            return false;

        item.OpenItem();

        return true;
    }

    public override bool GetDamage(float _ad) {

        base.GetDamage(_ad);
        GameCore.sharedCore.statUI.SetHP((int)HP, (int)MaxHP);

        // Disabling the object triggers OnDisable, which fires onDeath.
        if (HP == 0) {
            this.gameObject.SetActive(false);
        }

        return true;
    }

    public void HealPotion() {
        // Heals 20% of the missing HP. At 100 of 300 HP, that is 40.
        float _heal = (MaxHP - HP) * 0.2f;

        GetHeal(_heal);
        GameCore.sharedCore.statUI.SetHP((int)HP, (int)MaxHP);
    }

    public void SaveData() {
        // The fixed 100, 175 and 100 are the caps that StatUpgrade enforces for CRT, CRA and VP.
        string _stats = MaxHP.ToString() + '%' + MinAD + '/' + MaxAD + '%' + MinDEF + '/' + MaxDEF 
        + '%' + CRT + '/' + 100 + '%' + CRA + '/' + 175 + '%' + VP + '/' + 100 + '%' + level;

        PlayerPrefs.SetString("STATstr", _stats);

        PlayerPrefs.SetInt("LeftPoint", GameCore.sharedCore.upgradePoint);
    }

    public void Bomb() {
        GameObject g = Instantiate(bombEffect);

        // Hits enemies within 1.5 times attack range for five times AD. The effect object is
        // removed after 1.1 s.
        EnemyManager.EM.GiveDamageDistance(transform.position, this.AR * 1.5f, this.AD * 5);

        g.transform.position = transform.position + new Vector3(0, 0.2f, 0);

        audioSource.PlayOneShot(bombSound);

        Destroy(g, 1.1f);
    }

    /// <summary>
    /// Runs on any disable of this object, including unload, not only on death.
    /// </summary>
    public void OnDisable() {
        this.onDeath.Invoke();
    }

    public override void Rebirth() {
        base.Rebirth();
    }
}
