/*
 * The start: plays the engine's part. It loads the title, then reads typed commands from standard
 * input, runs the frames they ask for and prints the screen after each; the end of the input ends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static void Main() {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Frame();
        Console.Write(Screen());

        for (string line; (line = Console.ReadLine()) != null;) {
            Console.WriteLine("> " + line);
            try {
                Run(line);
            }
            catch (ArgumentException e) {
                Console.WriteLine(e.Message);
            }
            Console.Write(Screen());
        }
    }

    // A frame; where it loaded a scene, one more, so that the new scene has started.
    static void Frame() {
        int loads = Engine.loads;
        Engine.Frame();
        if (Engine.loads != loads) Engine.Frame();
    }

    // key KEY... [N], wait N, click NAME, down NAME, up NAME, drag NAME X Y.
    public static void Run(string line) {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;

        int n = int.TryParse(w.Last(), out var last) ? last : 1;
        GameObject target = w.Length > 1 ? GameObject.Find(w[1]) : null;
        var data = new PointerEventData();

        switch (w[0]) {
            case "key":
                var keys = w.Skip(1).Where(k => !int.TryParse(k, out _)).Select(Enum.Parse<KeyCode>).ToList();
                for (int i = 0; i < n; i++) {
                    Engine.held.UnionWith(keys);
                    if (i == 0) Engine.down.UnionWith(keys);
                    Frame();
                    Engine.held.Clear();
                }
                return;
            case "wait":
                for (int i = 0; i < n; i++) Frame();
                return;
            case "click":
                var button = target?.GetComponent<Button>();
                if (button != null && button.enabled) button.onClick.Invoke();
                break;
            case "down":
                target?.GetComponent<IPointerDownHandler>()?.OnPointerDown(data);
                break;
            case "up":
                target?.GetComponent<IPointerUpHandler>()?.OnPointerUp(data);
                break;
            case "drag":
                data.position = new Vector2(float.Parse(w[2]), float.Parse(w[3]));
                target?.GetComponent<IDragHandler>()?.OnDrag(data);
                break;
            default:
                throw new ArgumentException("unknown command: " + w[0]);
        }
        Frame();
    }

    // The map around the camera, north up, then each active Text; a closed stat window's are off screen.
    public static string Screen() {
        var sb = new StringBuilder();
        var cam = UnityEngine.Object.FindObjectsOfType<Camera>().FirstOrDefault();

        if (cam != null) {
            const string rank = "#>+$M@";
            var cells = new Dictionary<(int, int), char>();
            foreach (var c in UnityEngine.Object.FindObjectsOfType<Collider>()) {
                char ch = c.GetComponent<Player>() != null ? '@' : c.GetComponent<Monster>() != null ? 'M'
                    : c.GetComponent<MyItem>() != null ? '$' : c.GetComponent<Rock>() != null ? '+'
                    : c.GetComponent<Stair>() != null ? '>' : '#';
                var cell = (Mathf.FloorToInt(c.transform.position.x + 0.5f), Mathf.FloorToInt(c.transform.position.z + 0.5f));
                if (!cells.TryGetValue(cell, out var old) || rank.IndexOf(ch) > rank.IndexOf(old)) cells[cell] = ch;
            }

            int cx = Mathf.FloorToInt(cam.transform.position.x + 0.5f), cz = Mathf.FloorToInt(cam.transform.position.z + 0.5f);
            for (int z = cz + 7; z >= cz - 7; z--) {
                for (int x = cx - 20; x <= cx + 20; x++) sb.Append(cells.TryGetValue((x, z), out var ch) ? ch : ' ');
                sb.AppendLine();
            }
        }

        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>()) {
            var window = t.transform;
            while (window != null && window.GetComponent<HidePopupAniFunc>() == null) window = window.parent;
            if (window != null && !window.GetComponent<Animator>().GetBool("UP")) continue;
            sb.AppendLine(t.name + ": " + t.text);
        }
        return sb.ToString();
    }
}
