/*
 * Keeps two fixed pools, floors and walls, each built inactive in Start with names such as "Floor
 * 1" and "Wall 1". CreateFloor and CreateWall activate and return the first inactive entry.
 * ClearMap deactivates both pools so the next map can reuse them. The array lengths set in the
 * Inspector cap how many tiles one map can show.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{
    private static MapManager instance;

    public static MapManager MM {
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


    public GameObject[] floorList;
    public GameObject floorPrefab;

    public GameObject[] wallList;
    public GameObject wallPrefab;

    // Start is called before the first frame update
    void Start()
    {
        for(int i=0; i < floorList.Length; i++)
        {
            floorList[i] = Instantiate(floorPrefab);
            floorList[i].name = "Floor " + (i + 1).ToString();
            floorList[i].SetActive(false);
        }

        for (int i = 0; i < wallList.Length; i++)
        {
            wallList[i] = Instantiate(wallPrefab);
            wallList[i].name = "Wall " + (i+1).ToString();
            wallList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Returns null once every floor tile is active.
    /// </summary>
    public GameObject CreateFloor() {
        for (int i = 0; i < floorList.Length; i++)
        {
            if (floorList[i].activeSelf) continue;
            floorList[i].SetActive(true);
            return floorList[i];
        }
        return null;
    }

    /// <summary>
    /// Uses the same first-free search over the wall pool and returns null when all walls are in
    /// use.
    /// </summary>
    public GameObject CreateWall() {
        for (int i = 0; i < wallList.Length; i++)
        {
            if (wallList[i].activeSelf) continue;
            wallList[i].SetActive(true);
            return wallList[i];
        }
        return null;
    }

    public void ClearMap() {
        for (int i = 0; i < wallList.Length; i++)
        {
            wallList[i].SetActive(false);
        }
        for (int i = 0; i < floorList.Length; i++)
        {
            floorList[i].SetActive(false);
        }

    }

}
