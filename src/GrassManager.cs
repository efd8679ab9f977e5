/*
 * Plain serializable data for plant quads, each with position, size, rotation, sway and atlas
 * index, grouped into grid cells that carry an integer key built from the cell coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ICSharpCode.SharpZipLib;

[Serializable]
public class PlantQuad
{
    public Vector2  pos2D;
    public Vector2  size;
    public float  yRotation;
    public float  swingOffset;
    public float  moveScale;
    public int    atlasIndex;
}

[Serializable]
public class PlantGrid
{
    public int x;
    public int y;
    public List<PlantQuad> plants;

    int mHashCode;

    public PlantGrid(int _x, int _y)
    {
        x = _x;
        y = _y;
        mHashCode = x * 1000 + y;
        plants = new List<PlantQuad>();
    }

    public int HashCode
    {
        get
        {
            // Zero is read as not computed yet, so the key is rebuilt here. For example, cell
            // (3,7) keys as 3007, and cell (0,0) keys as 0 and is rebuilt on every read.
            if( mHashCode == 0 )
                mHashCode = x * 1000 + y;
            return mHashCode;
        }
    }
}

public class PlantManager : MonoBehaviour
{
	

}
