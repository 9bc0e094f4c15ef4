/*
 * Draws a blue gizmo sphere of radius 1 at the point on this object's collider nearest the
 * player's position, recomputed on every scene redraw.
 */
using UnityEngine;

public class TestColliderClosestPoint : MonoBehaviour
{   
    public GameObject player;
    Collider collidersfgh;

    // Start is called before the first frame update
    void Start()
    {
        collidersfgh = GetComponent<Collider>();
    }

    Vector3 GetPoint() {
        Vector3 position = player.transform.position;
        if (collidersfgh == null) collidersfgh = GetComponent<Collider>();
        return collidersfgh.ClosestPoint(position);
    }
    void OnDrawGizmos() {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(GetPoint(), 1);
    }
}
