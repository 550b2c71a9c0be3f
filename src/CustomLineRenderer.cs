/*
 * Holds the line's points, widths and colours and rebuilds the whole mesh after every setter, so
 * each SetPosition redraws all segments. The setters need Awake to have run first, since Awake
 * adds the MeshFilter whose mesh they fill.
 */
using UnityEngine;

/// <summary>
/// A line drawn as a flat strip mesh in its own local space, coloured from start to end.
/// </summary>
public class CustomLineRenderer : MonoBehaviour {

    private Vector3[] points = new Vector3[0];
    private float startWidth = 1, endWidth = 1;
    private Color startColor = Color.white, endColor = Color.white;
    private Mesh mesh;

    void Awake () {
        mesh = gameObject.AddComponent<MeshFilter>().mesh;
        gameObject.AddComponent<MeshRenderer>();
    }

    public void SetVertexCount (int count) {
        // Resize keeps the existing points; any added ones start at the origin until SetPosition
        // places them.
        System.Array.Resize(ref points, count);
        Rebuild();
    }

    public void SetWidth (float start, float end) {
        startWidth = start;
        endWidth = end;
        Rebuild();
    }

    public void SetPosition (int index, Vector3 position) {
        points[index] = position;
        Rebuild();
    }

    public void SetColor (Color start, Color end) {
        startColor = start;
        endColor = end;
        Rebuild();
    }

    /// <summary>
    /// Two vertices a point, spread sideways (in x) by the width at that point.
    /// </summary>
    private void Rebuild () {
        int n = points.Length;
        Vector3[] vertices = new Vector3[n * 2];
        Color[] colors = new Color[n * 2];
        // Each segment between neighbouring points is one quad of six indices, so zero or one
        // point gives no triangles.
        int[] triangles = new int[Mathf.Max(0, n - 1) * 6];
        for (int i = 0; i < n; i++) {
            float t = n > 1 ? i / (float)(n - 1) : 0;
            // Width is interpolated by t: widths 1 and 0 over three points give half-widths 0.5,
            // 0.25 and 0.
            Vector3 side = new Vector3((startWidth + (endWidth - startWidth) * t) / 2, 0, 0);
            vertices[2 * i] = points[i] - side;
            vertices[2 * i + 1] = points[i] + side;
            colors[2 * i] = colors[2 * i + 1] = Color.Lerp(startColor, endColor, t);
            if (i < n - 1) {
                // Two triangles join point i's vertex pair to point i+1's pair.
                int[] quad = { 2 * i, 2 * i + 1, 2 * i + 2, 2 * i + 1, 2 * i + 3, 2 * i + 2 };
                quad.CopyTo(triangles, i * 6);
            }
        }
        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.triangles = triangles;
    }
}
