/*
 * Marks a rectangular region that cursors can stand on: its trigger callbacks report cursors
 * entering and leaving, and worldRect turns the box collider into a 2D world rectangle, which
 * Start also uses to fit an optional debug mesh over the region.
 */
using UnityEngine;

using JalriNor.Model;
using JalriNor.Unity3d;

[RequireComponent(typeof(BoxCollider), typeof(Rigidbody))]
public class RenlaVanLane : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer _debugMesh;

    #region IGameElement implementation

    void Start()
    {
        if (_debugMesh != null)
        {
            var worldRect = this.worldRect;
            
            _debugMesh.transform.position = (ZRect.CC(worldRect));
            _debugMesh.transform.localRotation = Quaternion.identity;
            _debugMesh.transform.localScale = new Vector3(worldRect.width, worldRect.height, 1.0f);
        }
    }
    #endregion

    #region properties
    public Rect worldRect
    {
        get
        {
            var boxCollider = collider as BoxCollider;
            // Transforms two opposite box corners to world space and keeps x and y: center (0,0,0)
            // and size (4,2,1) on an unrotated, unscaled lane at (10,5) give corners (8,4) and
            // (12,6).
            var p1 = (Vector2)transform.TransformPoint(boxCollider.center - boxCollider.size * 0.5f);
            var p2 = (Vector2)transform.TransformPoint(boxCollider.center + boxCollider.size * 0.5f);

            var curRect = ZRect.CreateFromPoints(p1, p2);

            return curRect;
        }
    }
    #endregion

    #region collider-based events handling
    void OnTriggerEnter(Collider other)
    {
        // Colliders entering the trigger without a cursor are ignored.
        var cursor = other.GetComponent<RenlaVanCursor>();
        if (cursor != null)
            cursor.LaneEnter(this);
    }

    void OnTriggerExit(Collider other)
    {
        var cursor = other.GetComponent<RenlaVanCursor>();
        if (cursor != null)
            cursor.LaneLeave(this);
    }
    #endregion
}
