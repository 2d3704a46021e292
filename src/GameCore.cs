/*
 * Holds the run's shared references and handles per-frame input. Update turns arrow keys or the
 * virtual joystick into a move direction for the player and maps keys to the attack, rush and
 * three skills. This class also keeps the floor number and its label, hands out item rewards and
 * returns to the first scene. Start reads the starting floor and upgrade points from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class GameCore : MonoBehaviour
{
    private static GameCore instance;

    public static GameCore sharedCore {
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

    public Player player;

    public VirtualJoyStick joyStick;

    public MySkill[] skill;

    public Camera mainCamera;

    public int upgradePoint;

    public int floor;

    public Text floorText;

    public StatUI statUI;

    void Start()
    {
        SetFloor(PlayerPrefs.GetInt("StartFloor", 0));
        upgradePoint = PlayerPrefs.GetInt("LeftPoint",0);
    }

    Vector3 way = Vector3.zero;

    // Update is called once per frame
    void Update()
    {
        if (player == null) return;

        InputMove();
        InputSkill();
    }

    /// <summary>
    /// Opposite arrows cancel, so Up+Down gives z 0, and diagonals give vectors such as (1,0,1) of
    /// length about 1.41. A nonzero joystick axis replaces the keyboard result, and SetWay is not
    /// called when there is no input.
    /// </summary>
    private void InputMove()
    {
        way.Set(0, 0, 0);

        if (Input.GetKey(KeyCode.UpArrow))
        {
            way.z += 1;
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            way.x -= 1;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            way.z -= 1;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            way.x += 1;
        }

        if (joyStick.axis != Vector3.zero)
        {
            way = joyStick.axis;
        }

        if (way != Vector3.zero)
        {
            player.SetWay(way);
        }
        
    }

    /// <summary>
    /// The else-if chain fires at most one action per frame in this priority. Z, X and C map to
    /// skill slots 2, 1 and 0.
    /// </summary>
    private void InputSkill()
    {
        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            player.Attack();
        }
        else if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            player.Rush();
        }
        else if (Input.GetKeyDown(KeyCode.Z))
        {
            skill[2].UseSkill();

        }
        else if (Input.GetKeyDown(KeyCode.X))
        {
            skill[1].UseSkill();
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            skill[0].UseSkill();
        }
    }

    public void GetItem()
    {
        // Integer Range excludes 3, so slot 0, 1 or 2 gains a charge; skill needs at least three
        // entries.
        int i = Random.Range(0, 3);
        skill[i].AddSkill();
    }


    public void NextFloor() {
        SetFloor(floor + 1);
        
    }

    public void SetFloor(int _fl) {

        floor = _fl;

        // Floor 0 reads "FLOOR 1"; any other value n reads "FLOOR Bn", so 3 gives "FLOOR B3".
        if (_fl == 0)
        {
            floorText.text = "FLOOR 1";
        }
        else {
            floorText.text = string.Format("FLOOR B{0}", _fl);
        }
    }


    public void GoBack() {
        // MaxFloor defaults to 0 when it was never saved, and Max means the stored value only
        // grows. Scene index 0 then loads.
        int oldMaxFloor = PlayerPrefs.GetInt("MaxFloor");
        
        PlayerPrefs.SetInt("MaxFloor", Mathf.Max(floor, oldMaxFloor));

        SceneManager.LoadScene(0);
    }
}
