/*
 * Pools Monster instances for the map builder. Start instantiates one per enemyList slot, names
 * them "Monster 1", "Monster 2" and so on, and deactivates them. CreateEnemy reuses the first
 * inactive one. GetEnemyRaycast and GiveDamageDistance search only active monsters. ClearEnemy
 * deactivates all of them so the next map can hand them out again.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    private static EnemyManager instance;

    public static EnemyManager EM {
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

    public Monster[] enemyList;

    public GameObject enemyPrefab;

    void Start()
    {
        for (int i = 0; i < enemyList.Length; i++)
        {
            enemyList[i] = Instantiate(enemyPrefab).GetComponent<Monster>();
            enemyList[i].name = "Monster " + (i+1).ToString();
            enemyList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The parent is set before localPosition, so _pos is read in the new parent's space. originPos
    /// is taken in world space only after the move and is the home point the Monster walks back to.
    /// Returns null when every enemy is active.
    /// </summary>
    public Monster CreateEnemy(Vector3 _pos, Transform _parent) {
        for (int i = 0; i < enemyList.Length; i++)
        {
            if (enemyList[i].gameObject.activeSelf) continue;
            enemyList[i].gameObject.SetActive(true);
            enemyList[i].transform.parent = _parent;
            enemyList[i].transform.localPosition = _pos;
            enemyList[i].originPos = enemyList[i].transform.position;
            return enemyList[i];
        }
        return null;
    }

    /// <summary>
    /// Returns the first active enemy in array order, not the nearest, whose collider is the first
    /// thing a ray toward it hits within _len, so anything in between blocks it. The ray starts 0.2
    /// above _pos but aims along the unraised offset.
    /// </summary>
    public Monster GetEnemyRaycast(Vector3 _pos, float _len)
    {
        for (int i = 0; i < enemyList.Length; i++)
        {
            if (!enemyList[i].gameObject.activeSelf) continue;
            Vector3 _targetPos = enemyList[i].transform.position;

            RaycastHit hit;

            if (Physics.Raycast(_pos + new Vector3(0, 0.2f, 0), _targetPos - _pos, out hit, _len))
            {
                if (hit.collider.gameObject == enemyList[i].gameObject)
                {
                    return enemyList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// A distance exactly equal to _len still counts. Each enemy in range takes _ad separately, and
    /// one killed here is deactivated by its own GetDamage while the loop goes on.
    /// </summary>
    public void GiveDamageDistance(Vector3 _pos, float _len, float _ad) {
        for (int i = 0; i < enemyList.Length; i++) {
            if (!enemyList[i].gameObject.activeSelf) continue;
             
            if (Vector3.Distance(_pos, enemyList[i].transform.position) > _len) continue;

            enemyList[i].GetDamage(_ad);
        }
    }


    public void ClearEnemy() {

        for (int i=0; i < enemyList.Length; i++)
        {
            enemyList[i].gameObject.SetActive(false);
        }

    }

}
