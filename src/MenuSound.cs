/*
 * Sets the position every frame from elapsed time alone, overwriting any other movement.
 */
using UnityEngine;

public class MenuSound : MonoBehaviour
{
    private AudioSource audioSource; 
    public float rotSpeed = 3.0f;
    public float radius = 10.0f;

    // Use this for initialization
    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    // 원점에서 빙글빙글 돌고 있는 스크립트
    private void Update()
    {
        // At time zero x is 0 and z equals radius, so the start point is (0, 0, 10).
        float x = Mathf.Sin(Time.time * rotSpeed) * radius;
        float z = Mathf.Cos(Time.time * rotSpeed) * radius;

        transform.position = new Vector3(x, 0, z);
    }
}
