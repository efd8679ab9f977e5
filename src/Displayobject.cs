using UnityEngine;


using AldaRix.Drawing;

/// <summary>
/// Display-layer object; the Point it converts comes from AldaRix.Drawing.
/// </summary>
public class Displayobject {

    public Point globalToLocal(Point value) {
        return default(Point);
    }

}
