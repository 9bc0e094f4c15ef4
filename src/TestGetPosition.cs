/*
 * Picks random spawn points in a square room and pushes any point that falls inside a no-spawn
 * radius around this object out of that radius. In the editor it draws 1000 such points on every
 * redraw to show where they land.
 */
using System;
using UnityEngine;

public class TestGetPosition : MonoBehaviour
{
    System.Random rngesus = new System.Random(System.DateTime.Now.Millisecond);

    public int radiusOfNoSpawn = 5;
    public int roomSize = 20;
    Vector3 roomCenter = new Vector3(0, 1, 0);

    void Start()
    {
        // The seed is the current millisecond, from 0 to 999, so runs differ.
        rngesus = new System.Random(System.DateTime.Now.Millisecond);
    }
    public Vector3 GetRandomPositionOnRoom() {
        // System.Random.Next excludes its maximum, so for roomSize 20 each offset is an integer
        // from -19 to 18 around the centre; y is fixed at 1.
        float rangeX = roomCenter.x + rngesus.Next(-(roomSize - 1), (roomSize - 1));
        float rangeZ = roomCenter.z + rngesus.Next(-(roomSize - 1), (roomSize - 1));
        Vector3 newPosition = new Vector3(rangeX, 1, rangeZ);
        return newPosition;
    }
    public Vector3 GetPositionAwayFromPlayer() {
        Vector3 newPosition = GetRandomPositionOnRoom();
        float distance = Vector3.Distance(newPosition, transform.position);
        // Worked case: with the player at (0,1,0), the point (3,1,0) and radius 5, the distance is
        // 3, the direction is (1,0,0) and posBuffer moves the point to (5,1,0), exactly 5 away.
        if (Mathf.Abs(distance) < radiusOfNoSpawn) {
            Vector3 direction = Vector3.Normalize(newPosition - transform.position);
            // Normalizing a zero vector gives zero, so a point on the player is pushed along +x
            // instead.
            if (direction.magnitude == 0) direction = new Vector3(1, 0, 0);
            Vector3 posBuffer = direction * (radiusOfNoSpawn - distance);
            // Subtracting negBuffer moves the point through the player and out to radius distance
            // on the far side.
            Vector3 negBuffer = direction * (radiusOfNoSpawn + distance);
            if (CheckIfPositionIsInRoom(newPosition + posBuffer)) {
                newPosition += posBuffer;
            } else if (CheckIfPositionIsInRoom(newPosition - negBuffer)) {
                newPosition -= negBuffer;
            } else {
                // Cross with up gives a horizontal perpendicular, so the sideways attempts stay in
                // the room's plane. If every attempt leaves the room, the original close point is
                // returned.
                Vector3 sideways1 = Vector3.Cross(direction, Vector3.up);
                if (CheckIfPositionIsInRoom(newPosition - sideways1 * radiusOfNoSpawn)) {
                    newPosition -= sideways1 * radiusOfNoSpawn;
                } else if (CheckIfPositionIsInRoom(newPosition + sideways1 * radiusOfNoSpawn)) {
                    newPosition += sideways1 * radiusOfNoSpawn;
                }
            }
        } else {
            //WE'RE GOOD!
        }
        return newPosition;
    }
    public bool CheckIfPositionIsInRoom(Vector3 pos) {
        // The test is strict and checks only x and z, within roomSize - 0.5 of the centre on each
        // axis.
        if (pos.x > (roomCenter.x - (roomSize - .5)) && pos.x < (roomCenter.x + (roomSize - .5)) &&
        pos.z > (roomCenter.z - (roomSize - .5)) && pos.z < (roomCenter.z + (roomSize - .5))) {
            return true;
        }
        return false;
    }
    void OnDrawGizmosSelected() {
        Gizmos.color = new Color(1, 1, 0, 0.50f);
        // The sphere is 0.5 smaller than the no-spawn radius.
        Gizmos.DrawSphere(transform.position, radiusOfNoSpawn - .5f);
    }
    void OnDrawGizmos()
    {
        for (int j = 0; j < 1000; j++) {
            Gizmos.DrawSphere(GetPositionAwayFromPlayer(), 0.5f);
        }
    }
}
