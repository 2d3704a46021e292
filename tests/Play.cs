using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One engine for all: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the start's scenes and typed commands, from no saved progress.
public abstract class Play
{
    // The last test's scene saves as it unloads, so it goes before the progress is cleared.
    protected Play() {
        Scenes.Register();
        Title();
        PlayerPrefs.DeleteAll();
    }

    protected static void Title() {
        SceneManager.LoadScene(0);
        Run("wait 1");
    }

    protected static void Game() {
        Title();
        Run("click Stage1");
    }

    protected static void Run(params string[] commands) {
        foreach (var c in commands) Program.Run(c);
    }

    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static string Text(string name) { return Find<Text>(name).text; }
    protected static Player player { get { return GameCore.sharedCore.player; } }
    protected static Monster[] Monsters { get { return EnemyManager.EM.enemyList.Where(m => m.gameObject.activeSelf).ToArray(); } }

    protected static (int, int) Cell(Vector3 p) { return (Mathf.FloorToInt(p.x + 0.5f), Mathf.FloorToInt(p.z + 0.5f)); }

    protected static HashSet<(int, int)> Cells(IEnumerable<GameObject> objects) {
        return new HashSet<(int, int)>(objects.Where(g => g.activeSelf).Select(g => Cell(g.transform.position)));
    }

    // A floor cell with run free floor cells from it eastward, and a wall after them if asked.
    protected static Vector3 Open(int run, bool wallAfter = false) {
        var taken = new HashSet<(int, int)>(UnityEngine.Object.FindObjectsOfType<Collider>().Select(c => Cell(c.transform.position)));
        var floor = Cells(MapManager.MM.floorList);
        var walls = Cells(MapManager.MM.wallList);
        var (x, z) = floor.First(f => Enumerable.Range(0, run).All(i => floor.Contains((f.Item1 + i, f.Item2)) && !taken.Contains((f.Item1 + i, f.Item2)))
            && (!wallAfter || walls.Contains((f.Item1 + run, f.Item2))));
        return new Vector3(x, 0, z);
    }

    // One monster, idle and home east of the player at the given distance; the others are put away.
    protected static Monster MonsterAt(Vector3 p, float distance) {
        var m = Monsters[0];
        foreach (var other in Monsters) other.gameObject.SetActive(false);
        m.gameObject.SetActive(true);
        player.transform.position = p;
        m.transform.position = m.originPos = p + new Vector3(distance, 0, 0);
        return m;
    }

    // A rock, with the side of it that the player stands on and the key that walks through it.
    protected static (Rock, Vector3, string) RockAndSide() {
        var floor = Cells(MapManager.MM.floorList);
        var keys = new Dictionary<Vector3, string> {
            { new Vector3(1, 0, 0), "LeftArrow" }, { new Vector3(-1, 0, 0), "RightArrow" },
            { new Vector3(0, 0, 1), "DownArrow" }, { new Vector3(0, 0, -1), "UpArrow" } };
        foreach (var rock in RockManager.RM.rockList.Where(r => r.gameObject.activeSelf)) {
            var r = rock.transform.position;
            foreach (var k in keys)
                if (floor.Contains(Cell(r + k.Key)) && floor.Contains(Cell(r - k.Key)) && floor.Contains(Cell(r - k.Key * 2)))
                    return (rock, k.Key, k.Value);
        }
        throw new InvalidOperationException("no rock");
    }
}
