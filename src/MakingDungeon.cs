/*
 * Builds a map from a generated character grid. GenerateData asks Dungeon for a layout string, and
 * CreateMap walks it once to place pooled walls, floors and rocks plus the single player and stair
 * objects, counting plain floor cells in FM. It then walks the string again for each monster and
 * each item to put every one on a distinct random plain floor cell. ChangeMap empties every pool
 * first so the same pooled objects are reused for the next layout.
 */
using UnityEngine;

public class MakingDungeon : MonoBehaviour
{
    string data;

    public GameObject WALL;
    public GameObject FLOOR;
    public GameObject STAIR;
    public GameObject PLAYER;
    public Transform mapParent;

    public int MonsterNum;
    public int ItemNum;

    /// <summary>
    /// Counts the plain floor cells (' ') of the current layout. CreateMap only adds to it, so it
    /// must be 0 before each build.
    /// </summary>
    public int FM;

    public int DungeonX = 79;
    public int DungeonY = 24;
    public int DungeonFeatureNum = 50;

    Dungeon d;


    void Start()
    {
        GenerateData();
        
        CreateMap();
    }
    void GenerateData()
    {

        d = new Dungeon(DungeonX, DungeonY);
        d.generate(DungeonFeatureNum);

        data = d.output();
    }


    void ClearMap() {
        // Map 맵지워야함.
        MapManager.MM.ClearMap();
        RockManager.RM.ClearRock();
        EnemyManager.EM.ClearEnemy();
        ItemManager.IM.ClearItem();

    }   

    public void ChangeMap() {
        // Without this reset FM would keep the previous map's count, and spawn indices could point
        // past the real free cells.
        FM = 0;
        ClearMap();


        GenerateData();
        CreateMap();
    }

    void CreateMap()
    {
        // x starts at -1 and is incremented before each character, so the first character of a row
        // lands at x 0. In "#  \n#", walls go to (0,0) and (0,1) and floors to (1,0) and (2,0);
        // the grid row becomes the local z axis.
        int InitX = -1;

        int x = InitX, y = 0;

        GameObject TempMap = null;


        // 하나씩 읽어들이면서
        for (int i = 0; i < data.Length; i++)
        {
            x++;
            // #면 벽, .은 건너뜀, 공백은 바닥, \n 줄 내림
            switch (data[i]) { 
                case '#':
                    TempMap = MapManager.MM.CreateWall();
                    TempMap.transform.parent = mapParent;
                    TempMap.transform.localPosition = new Vector3(x, 0, y);
                    break;
                case '.' :
                    break;
                case '\n' :
                    x = InitX;
                    y++;
                    break;

                case '<' :
                    // PLAYER and STAIR are single scene objects that get moved, not pooled copies,
                    // so each build repositions the same ones. A start cell also gets a floor
                    // tile; a stair cell does not.
                    TempMap = PLAYER;
                    TempMap.transform.parent = mapParent;
                    TempMap.transform.localPosition = new Vector3(x, 0, y);
                    
                    TempMap = MapManager.MM.CreateFloor();
                    TempMap.transform.parent = mapParent;
                    TempMap.transform.localPosition = new Vector3(x, 0, y);
                    break;
                case '>' :
                    TempMap = STAIR;
                    TempMap.transform.parent = mapParent;
                    TempMap.transform.localPosition = new Vector3(x, 0, y);
                    break;
                case '+':
                    // Rocks also get a floor tile beneath them, but neither rock cells nor the
                    // start cell count toward FM, so spawns land only on ' ' cells.
                    TempMap = RockManager.RM.CreateRock().gameObject;
                    TempMap.transform.parent = mapParent;
                    TempMap.transform.localPosition = new Vector3(x, 0, y);
                    TempMap.transform.localRotation = new Quaternion(0, -45, 0, 0);
                    

                    TempMap = MapManager.MM.CreateFloor();
                    TempMap.transform.parent = mapParent;
                    TempMap.transform.localPosition = new Vector3(x, 0, y);

                    break;
                case ' ':
                    FM++;
                    TempMap = MapManager.MM.CreateFloor();
                    TempMap.transform.parent = mapParent;
                    TempMap.transform.localPosition = new Vector3(x, 0, y);
                    break;
                default:
                    TempMap = null;
                    break;
            }

            // The rotation is applied to whatever the case just placed; cases that set TempMap to
            // null skip it.
            if (TempMap != null) {
                TempMap.transform.localRotation = new Quaternion(0, -45, 0, 0);
            }
        }

        // Spawn Monsters
        bool[] noCreate = new bool[data.Length];

        // noCreate marks cells by character index and is shared by the monster and item passes, so
        // an item never lands on a monster's cell.
        for (int j=0; j < MonsterNum; j++)
        {
            x = InitX;
            y = 0;

            // 0 ~ (FM-j)Number
            int randSpawn = Random.Range(0, FM - j);
            // After j monsters, FM - j free cells remain, so randSpawn is a rank among them; with
            // FM 100 and j 3 it ranges from 0 to 96.
            int count = 0;
            for (int i = 0; i < data.Length; i++)
            {
                x++;
                switch (data[i])
                {
                    case '\n':
                        x = InitX;
                        y++;
                        break;
                    case ' ':
                        // Taken cells are skipped before count++, so count ranks only the free
                        // cells, and the cell whose rank equals randSpawn is used.
                        if (noCreate[i]) break;
                        if (count++ != randSpawn) break;

                        noCreate[i] = true;

                        TempMap = EnemyManager.EM.CreateEnemy(new Vector3(x, 0, y), mapParent).gameObject;
                        TempMap.transform.localRotation = new Quaternion(0, -45, 0, 0);
                        break;
                    default:
                        TempMap = null;
                        break;
                }
                // Once the chosen cell is used, count exceeds randSpawn and the scan stops early.
                if (count > randSpawn) break;
            }
        }

        // Spawn Items
        TempMap = null;

        for (int j = 0; j < ItemNum; j++)
        {
            x = InitX;
            y = 0;

            // 0 ~ (FM-MonsterNum-j)Number
            int randSpawn = Random.Range(0, FM - MonsterNum - j);
            // Assumes every monster found a cell, which leaves FM - MonsterNum - j free cells for
            // item j.
            int count = 0;
            for (int i = 0; i < data.Length; i++)
            {
                x++;
                switch (data[i])
                {
                    case '\n':
                        x = InitX;
                        y++;
                        break;
                    case ' ':
                        if (noCreate[i]) break;
                        if (count++ != randSpawn) break;

                        noCreate[i] = true;

                        // Items need their parent and position set here, while CreateEnemy sets
                        // these for monsters itself.
                        TempMap = ItemManager.IM.CreateItem().gameObject;
                        TempMap.transform.parent = mapParent;
                        TempMap.transform.localPosition = new Vector3(x, 0, y);
                        TempMap.transform.localRotation = new Quaternion(0, -45, 0, 0);
                        
                        break;
                    default:
                        TempMap = null;
                        break;
                }
                if (count > randSpawn) break;
            }
        }
        

        noCreate = null;
        TempMap = null;
    }
}
