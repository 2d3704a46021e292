/*
 * Pools Rock objects like the other managers. Start builds inactive named copies, and CreateRock
 * activates the first free one. GetRockRaycast returns an active rock in line of sight. ClearRock
 * deactivates all of them for the next map.
 */
using UnityEngine;

public class RockManager : MonoBehaviour
{
    private static RockManager instance;

    public static RockManager RM {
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

    public Rock[] rockList;

    public GameObject rockPrefab;

    void Start()
    {
        for (int i = 0; i < rockList.Length; i++)
        {
            rockList[i] = Instantiate(rockPrefab).GetComponent<Rock>();
            rockList[i].name = "Rock " + (i + 1).ToString();
            rockList[i].gameObject.SetActive(false);
        }
    }

    public Rock CreateRock() {
        for (int i = 0; i < rockList.Length; i++)
        {
            if (rockList[i].gameObject.activeSelf) continue;
            rockList[i].gameObject.SetActive(true);

            return rockList[i];
        }
        return null;
    }

    public Rock GetRockRaycast(Vector3 _pos, float _len)
    {
        for (int i = 0; i < rockList.Length; i++)
        {
            if (!rockList[i].gameObject.activeSelf) continue;

            Vector3 _targetPos = rockList[i].transform.position;

            RaycastHit hit;

            // The ray starts 0.2 above _pos but points along the unraised offset to the rock. The
            // result follows array order, not distance, and the first hit within _len must be this
            // rock.
            if (Physics.Raycast(_pos + new Vector3(0,0.2f,0), _targetPos - _pos, out hit, _len))
            {
                if (hit.collider.gameObject == rockList[i].gameObject)
                {
                    return rockList[i];
                }
            }
        }

        return null;
    }


    /// <summary>
    /// Every rock goes inactive, including ones never placed, so CreateRock can hand any of them
    /// out again.
    /// </summary>
    public void ClearRock() {

        for (int i = 0; i < rockList.Length; i++)
        {
            rockList[i].gameObject.SetActive(false);
        }

    }

}
