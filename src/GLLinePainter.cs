/*
 * Draws a polyline in green with Unity's immediate-mode GL API each time the object is rendered.
 * Draw stores the caller's list by reference, so AddPoint and Clear act on that same list, and
 * switches drawing on. OnRenderObject calls GLRender only while drawing is on and a list is set.
 * The line material is static and shared by every painter, and it is built once on demand.
 */
using System.Collections.Generic;
using UnityEngine;

public class GLLinePainter : MonoBehaviour
{
    /// <summary>
    /// 当前能渲染的模式
    /// </summary>
    private enum DrawMode
    {
        /// <summary>
        /// 不渲染
        /// </summary>
        None,

        /// <summary>
        /// GL模式
        /// </summary>
        GL,
        /// <summary>
        /// LineRender模式
        /// </summary>
        LineRender,
    }

    /// <summary>
    /// 线绘制模式1=Lines，2=LineStrip
    /// </summary>
    private int _mode = 1;

    private List<Vector3> _posList;
    private bool draw = false;
    private DrawMode _drawMode;
    static Material lineMaterial = null;
    static Material fallbackMaterial = null;

    public void Draw(int mode, List<Vector3> posList, Material material = null)
    {
        _mode = mode;
        _posList = posList;
        draw = true;

        // A null material selects the shared fallback. Before the first render that fallback is
        // still null, so CreateLineMaterial builds the default one.
        lineMaterial = material != null ? material : fallbackMaterial;
    }

    public void AddPoint(Vector3 vec)
    {
        _posList.Add(vec);   
    }

    public void Clear()
    {
        draw = false;

        if (_posList != null)
            _posList.Clear();
    }

    static void CreateLineMaterial()
    {
        // A material is built only when none is set, so a material passed to Draw is kept. The
        // built material also becomes the fallback for later Draw calls that pass none.
        if (!lineMaterial)
        {
            Shader shader = Shader.Find("Hidden/Internal-Colored");
            lineMaterial = new Material(shader);
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            fallbackMaterial = lineMaterial;
            // Turn on alpha blending
            lineMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            lineMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            // Turn backface culling off
            lineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
            // Turn off depth writes
            lineMaterial.SetInt("_ZWrite", 0);
        }
    }

    private void GLRender()
    {
        CreateLineMaterial();
        // Apply the line material
        lineMaterial.SetPass(0);

        GL.PushMatrix();
        // Set transformation matrix for drawing to
        // match our transform
        GL.MultMatrix(transform.localToWorldMatrix);

        // Draw lines
        GL.Begin(_mode);
        GL.Color(new Color(0, 1, 0));

        // Each consecutive pair is emitted as two vertices, so in mode 1 the points A,B,C give the
        // segments AB and BC. With fewer than two points the loop does not run.
        for (int i = 0, count = _posList.Count - 1; i < count; i++)
        {
            GL.Vertex(_posList[i]);
            GL.Vertex(_posList[i + 1]);
        }

        GL.End();
        GL.PopMatrix();
    }

    private void GraphicRender()
    {
    }

    public void OnRenderObject()
    {
        if (!draw || _posList == null)
            return;

        GLRender();
    }

}
