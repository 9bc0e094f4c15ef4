using UnityEngine;

public class CameraOrientation : MonoBehaviour
{
    public float speedH = 2.0f;
    private float yaw = 0.0f;

    private void Start()
    {
        Input.gyro.enabled = true;
    }

    private void Update()
    {
        yaw -= speedH * Input.gyro.rotationRateUnbiased.y;

        transform.eulerAngles = new Vector3(0, yaw, 0);
    }
}
