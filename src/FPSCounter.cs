/*
 * Declares settings and counters for an on-screen frame-rate display; Start only positions the
 * display rectangle.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[AddComponentMenu("Utilities/HUDFPS")]
public class FPSCounter : TTMonoBehaviour
{
    public bool updateColor = true;
    public bool allowDrag = true;
    public float frequency = 2f;
    public int nbDecimal = 1;
    public Rect startRect;

    private Color color = Color.white;
    private string sFPS = string.Empty;
    private float fps = 40;
    private float accum = 0;
    private int frames = 0;

    private GUIStyle style;


    void Start()
    {
        // The rectangle is 200 wide but starts 37 left of centre, so on a 1920-pixel screen it
        // begins at x 923, y 10.
        startRect = new Rect(Screen.width / 2 - 37, 10, 200, 100);
    }
}
