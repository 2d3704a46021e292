/*
 * Serializable integer rectangle with position x, y and a width and height, editable in the
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class MyRect {
    public int x;
    public int y;
    public int width;
    public int height;

    public MyRect(int _x, int _y, int _width, int _height) {
        x = _x;
        y = _y;
        width = _width;
        height = _height;
    }
}
