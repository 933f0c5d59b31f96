using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Draws a unit quad in one color. Start builds the mesh, adds a MeshRenderer and a MeshFilter, and
/// gives the renderer a new material using the GUI/Text Shader tinted with color. Setting
/// shouldReset rebuilds everything, so later changes to color or pivot take effect.
/// </summary>
internal class ZGDfiFilledRect : MonoBehaviour
{
    public Color color = Color.white;

    public Vector2 pivot = new Vector2(0.5f, 0.5f);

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
        // Vertices are offset by pivot. The default (0.5, 0.5) centres the quad on the transform,
        // with corners from -0.5 to 0.5; a pivot of (0, 0) puts the origin at the bottom-left
        // corner.
        Vector3[] vertices = new Vector3[4] {
            new Vector2( 1, 1 ) - pivot,
            new Vector2( 1, 0 ) - pivot,
            new Vector2( 0, 1 ) - pivot,
            new Vector2( 0, 0 ) - pivot
        };
        Vector2[] uv = new Vector2[4] {
            new Vector2( 1, 1 ) - pivot, new Vector2( 1, 0 ) - pivot, new Vector2( 0, 1 ) - pivot, new Vector2( 0, 0 ) - pivot
        };

        int[] triangles = new int[6] {
            0, 1, 2, 2, 1, 3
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

        // Destroy takes effect at the end of the frame. Waiting one frame lets the old components
        // go before CreateMesh adds new ones of the same types.
        yield return null;

        CreateMesh();
    }

    #endregion
}
