/*
 * Builds, at start, a flat frame mesh: a unit square with an inner square inset by borderSize and
 * triangles only in the band between them, drawn in color with the GUI/Text Shader. Setting
 * shouldReset true rebuilds it on the next Update.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

internal class ZGDfiBorderedRect : MonoBehaviour
{
    public Color color = Color.white;

    public float borderSize;
    /// <summary>
    /// Subtracted from each vertex and uv: (0.5, 0.5) centres the square on the object.
    /// </summary>
    public Vector2 pivot = new Vector3(0.5f, 0.5f);

    public bool shouldReset;

    #region Monobehaviour

    private void Start()
    {
        CreateMesh();
    }

    public void Update()
    {
        if (shouldReset)
        {
            shouldReset = false;
            StartCoroutine(CoReset());
        }
    }

    #endregion

    #region Private

    private void CreateMesh()
    {
        Mesh mesh = new Mesh();
        // The inset is divided by scale so the band keeps borderSize in parent units: borderSize
        // 0.1 at scale 2 gives 0.05 in the mesh; a zero scale gives no inset.
        float borderSizeX = (transform.localScale.x != 0f) ? borderSize / transform.localScale.x : 0f;
        float borderSizeY = (transform.localScale.y != 0f) ? borderSize / transform.localScale.y : 0f;
        // 0 to 3 are the outer corners top-right, bottom-right, top-left, bottom-left; 4 to 7 are
        // the matching inner ones.
        Vector3[] vertices = new Vector3[8] { 
            new Vector2(1, 1) - pivot,
            new Vector2(1, 0) - pivot,
            new Vector2(0, 1) - pivot,
            new Vector2(0, 0) - pivot,
            new Vector2(1 - borderSizeX, 1 - borderSizeY) - pivot,
            new Vector2(1 - borderSizeX, borderSizeY) - pivot,
            new Vector2(borderSizeX, 1 - borderSizeY) - pivot,
            new Vector2(borderSizeX, borderSizeY) - pivot
        };
        Vector2[] uv = new Vector2[8] {
            new Vector2(1, 1) - pivot, new Vector2(1, 0) - pivot, new Vector2(0, 1) - pivot, new Vector2(0, 0) - pivot, new Vector2(1 - borderSizeX, 1 - borderSizeY) - pivot, new Vector2(1 - borderSizeX, borderSizeY) - pivot, new Vector2(borderSizeX, 1 - borderSizeY) - pivot, new Vector2(borderSizeX, borderSizeY) - pivot
        };

        // Two triangles per side, right, bottom, left, top; none cover the inner square, so the
        // middle stays open.
        int[] triangles = new int[24] {
            0, 1, 4, 1, 5, 4, 1, 3, 5, 3, 7, 5, 2, 7, 3, 2, 6, 7, 0, 6, 2, 0, 4, 6
        };

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();

        gameObject.AddComponent<MeshRenderer>();

        MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
        meshFilter.mesh = mesh;

        Shader shader = Shader.Find("GUI/Text Shader");

        Material material = new Material(shader);
        material.color = color;

        renderer.material = material;
    }

    private IEnumerator CoReset()
    {
        Destroy(GetComponent<MeshRenderer>());
        Destroy(GetComponent<MeshFilter>());

        // Destroy takes effect at the end of the frame, so waiting one frame lets CreateMesh add
        // fresh components.
        yield return null;

        CreateMesh();
    }

    #endregion
}
