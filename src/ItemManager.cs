/*
 * Pools item objects. Start builds inactive instances named "Item 1", "Item 2" and so on.
 * CreateItem reactivates the first free one in its closed state. GetItemRaycast finds a closed,
 * active item in line of sight, and ClearItem deactivates all of them for the next map.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    private static ItemManager instance;

    public static ItemManager IM {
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

    public MyItem[] itemList;

    public GameObject itemPrefab;

    Vector3 rayOffset = new Vector3(0, 0.2f, 0);

    void Start()
    {
        for (int i = 0; i < itemList.Length; i++)
        {
            itemList[i] = Instantiate(itemPrefab).GetComponent<MyItem>();
            itemList[i].name = "Item " + (i + 1).ToString();
            itemList[i].gameObject.SetActive(false);
        }
    }

    public MyItem CreateItem()
    {
        for (int i = 0; i < itemList.Length; i++)
        {
            if (itemList[i].gameObject.activeSelf) continue;
            itemList[i].gameObject.SetActive(true);
            // MyItem's own OnEnable also closes it; CloseItem does nothing when the item is
            // already closed, so this only ensures the returned item starts unopened.
            itemList[i].CloseItem();

            return itemList[i];
        }
        return null;
    }

    public MyItem GetItemRaycast(Vector3 _pos, float _len)
    {
        for (int i = 0; i < itemList.Length; i++)
        {
            if (!itemList[i].gameObject.activeSelf) continue;
            // Opened items are skipped, so only closed ones can be targeted. The ray works as in
            // EnemyManager: the first hit within _len must be this item's collider.
            if (itemList[i].open) continue;

            Vector3 _targetPos = itemList[i].transform.position;

            RaycastHit hit;

            if (Physics.Raycast(_pos + rayOffset, _targetPos - _pos, out hit, _len))
            {
                if (hit.collider.gameObject == itemList[i].gameObject)
                {
                    return itemList[i];
                }
            }
        }

        return null;
    }

    public void ClearItem()
    {

        for (int i = 0; i < itemList.Length; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }

    }

}
