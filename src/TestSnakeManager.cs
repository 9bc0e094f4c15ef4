/*
 * Builds a snake from the head: the head follows the player without catch-up, and number - 1
 * copies of it are parented here, each set to chase the segment before it.
 */
using UnityEngine;


public class TestSnakeManager : MonoBehaviour
{

    public GameObject head;
    public GameObject player;
    public int number;

    void Start()
    {
        GameObject[] body = new GameObject[this.number];
        // number must be at least 1, because body[0] is written unconditionally.
        body[0] = head;
        head.GetComponent<TestSnake>().Init(player.transform, true, false);
        for (int i = 1; i < this.number; i++)
        {
            GameObject go = Instantiate<GameObject>(head);
            go.transform.SetParent(transform);
            go.transform.localEulerAngles = new Vector3(0, 180, 0);
            // Layer 8 marks the copies as enemies; their 180° local yaw is their rotation until
            // their first move turns them.
            go.layer = 8; // Enemy
            body[i] = go;
            go.GetComponent<TestSnake>().Init(body[i-1].transform, false, true);
        }
    }
}
