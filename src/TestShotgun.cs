/*
 * On Fire1, casts a horizontal fan of 20 rays from this object, draws each one red for two
 * seconds, and measures the distance to the transform of whatever each ray hits.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TestShotgun : MonoBehaviour
{
    public List<GameObject> enemyList = new List<GameObject>();
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Fire1")) {
            Shoot();
        }
    }
    void SpawnEnemies() {
        for (int j = 0; j < 21; j++) {
            Vector3 pos = new Vector3(UnityEngine.Random.Range(-10, 10), 0, UnityEngine.Random.Range(20, 40));
            GameObject vampireObj = (GameObject)Instantiate(Resources.Load("TestEnemy", typeof(GameObject)), pos, Quaternion.identity);
            enemyList.Add(vampireObj);
        }
    }
    void Shoot() {
        for (int j = 0; j < 20; j++) {
            RaycastHit hit;
            // Angles run from -20° to 18° in 2° steps, rotating forward about the world Y axis.
            int extraAngle = -20 + (2 * j);
            Vector3 noo = Quaternion.Euler(0,extraAngle,0) * transform.forward;
            Debug.DrawRay(transform.position, noo * 100f, Color.red, 2f);
            if (Physics.Raycast(transform.position, noo, out hit)) {
                // This is the distance to the hit object's pivot, not to the point where the ray
                // struck.
                float dist = Vector3.Distance(transform.position,hit.transform.position);
            }
        }
    }
}
