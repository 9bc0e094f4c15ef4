/*
 * Turns the object about the vertical axis by summing the gyroscope's y rotation rate in degrees,
 * scaled by speedH.
 */
using UnityEngine;

public class CameraOrientation : MonoBehaviour
{
    public float speedH = 1.0f;
    private float yaw = 0.0f;

    private void Start()
    {
        Input.gyro.enabled = true;
    }

    private void Update()
    {
        yaw -= speedH * Input.gyro.rotationRateUnbiased.y * Mathf.Rad2Deg * Time.deltaTime;

        transform.eulerAngles = new Vector3(0, yaw, 0);
    }
}
