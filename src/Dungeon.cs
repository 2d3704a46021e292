/*
 * Random dungeon map: a room near the middle, then rooms and corridors, each joined to what stands
 * through a doorway in its wall. output() writes it as text rows for MakingDungeon: '.' unused,
 * ' ' floor, '#' wall, '+' doorway, '<' start and '>' stair.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Dungeon {

    int width;
    int height;
    char[] tiles;

    // Up, down, right, left.
    static readonly int[] dirX = { 0, 0, 1, -1 };
    static readonly int[] dirY = { 1, -1, 0, 0 };

    public Dungeon(int _width, int _height) {
        width = _width;
        height = _height;
        tiles = new char[width * height];

        for (int i = 0; i < tiles.Length; i++)
            tiles[i] = '.';
    }

    /// <summary>
    /// Stops at maxFeatures rooms and corridors, or after 1000 tries a feature, so a small map
    /// can't hang it.
    /// </summary>
    public void generate(int maxFeatures) {
        int w = Mathf.Min(Random.Range(4, 11), width - 2);
        int h = Mathf.Min(Random.Range(3, 7), height - 2);
        PlaceRect(new MyRect((width - w) / 2, (height - h) / 2, w, h));

        int features = 1;

        for (int tries = 0; features < maxFeatures && tries < maxFeatures * 1000; tries++) {
            int x = Random.Range(1, width - 1);
            int y = Random.Range(1, height - 1);

            if (Get(x, y) != '#')
                continue;

            // A doorway needs floor on exactly one side and wall on both of its flanks.
            int floors = 0, d = 0;
            for (int i = 0; i < 4; i++) {
                if (Get(x + dirX[i], y + dirY[i]) == ' ') {
                    floors++;
                    d = i;
                }
            }

            int dx = -dirX[d], dy = -dirY[d];

            if (floors != 1 || Get(x + dy, y + dx) != '#' || Get(x - dy, y - dx) != '#')
                continue;

            // The new feature grows away from the floor: half the time a room, else a corridor.
            MyRect r;
            if (Random.Range(0, 2) == 0) {
                r = Beyond(x, y, dx, dy, Random.Range(4, 11), Random.Range(3, 7));
            }
            else {
                int length = Random.Range(3, 9);
                r = dx != 0 ? Beyond(x, y, dx, dy, length, 1) : Beyond(x, y, dx, dy, 1, length);
            }

            if (!PlaceRect(r))
                continue;

            tiles[y * width + x] = '+';
            features++;
        }

        // The start and the stair go on two different floor cells.
        List<int> floor = new List<int>();
        for (int i = 0; i < tiles.Length; i++) {
            if (tiles[i] == ' ')
                floor.Add(i);
        }

        int start = Random.Range(0, floor.Count);
        int stair = Random.Range(0, floor.Count - 1);
        if (stair >= start)
            stair++;

        tiles[floor[start]] = '<';
        tiles[floor[stair]] = '>';
    }

    public string output() {
        StringBuilder sb = new StringBuilder();

        for (int y = 0; y < height; y++) {
            if (y > 0)
                sb.Append('\n');
            sb.Append(tiles, y * width, width);
        }

        return sb.ToString();
    }

    char Get(int x, int y) {
        return tiles[y * width + x];
    }

    /// <summary>
    /// A w x h floor area next to the doorway at x, y, on its dx, dy side, with the doorway along
    /// its near edge.
    /// </summary>
    MyRect Beyond(int x, int y, int dx, int dy, int w, int h) {
        int rx = dx > 0 ? x + 1 : dx < 0 ? x - w : x - Random.Range(0, w);
        int ry = dy > 0 ? y + 1 : dy < 0 ? y - h : y - Random.Range(0, h);

        return new MyRect(rx, ry, w, h);
    }

    /// <summary>
    /// Lays floor in r and walls round it. The floor must land on unused cells and the walls on
    /// unused cells or walls, all inside the map's edge; else nothing changes.
    /// </summary>
    bool PlaceRect(MyRect r) {
        if (r.x < 1 || r.y < 1 || r.x + r.width > width - 1 || r.y + r.height > height - 1)
            return false;

        for (int y = r.y - 1; y <= r.y + r.height; y++) {
            for (int x = r.x - 1; x <= r.x + r.width; x++) {
                bool inside = x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height;
                char c = Get(x, y);

                if (c != '.' && (inside || c != '#'))
                    return false;
            }
        }

        for (int y = r.y - 1; y <= r.y + r.height; y++) {
            for (int x = r.x - 1; x <= r.x + r.width; x++) {
                bool inside = x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height;
                tiles[y * width + x] = inside ? ' ' : '#';
            }
        }

        return true;
    }
}
