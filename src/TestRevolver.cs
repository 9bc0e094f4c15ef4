/*
 * Spawns 21 test enemies in front of this object. Fire1 resets them all to white and colours blue
 * the two nearest ones within 60° of forward; releasing Space destroys the enemies that selection
 * gives.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class TestRevolver : MonoBehaviour
{
    public List<GameObject> enemyList = new List<GameObject>();
    IEnumerable<GameObject> enemiesToKill = new List<GameObject>();
    void Start()
    {
        SpawnEnemies();
    }

    void Update() {
        if (Input.GetButtonDown("Fire1")) {
            Shoot();
        }
        if (Input.GetKeyUp(KeyCode.Space)) {
            DestroyStuff();
        }
        
    }
    void SpawnEnemies() {
        for (int j = 0; j < 21; j++) {
            // The integer Random.Range gives x from -10 to 9 and z from 20 to 39.
            Vector3 pos = new Vector3(UnityEngine.Random.Range(-10, 10), 0, UnityEngine.Random.Range(20, 40));
            GameObject vampireObj = (GameObject)Instantiate(Resources.Load("TestEnemy", typeof(GameObject)), pos, Quaternion.identity);
            enemyList.Add(vampireObj);
        }
    }
    void Shoot() {
        foreach (GameObject enemy in enemyList) {
            enemy.GetComponent<Renderer>().material.color = Color.white;
        }
        // The angle is truncated to an int, so 60.9° counts as 60 and is excluded; the cone spans
        // 60° on each side of forward.
        IEnumerable<GameObject> xd = enemyList.Where(enemy => Angle(enemy) < 60).OrderBy(enemy => Distance(enemy));
        // The two are taken now, so the ones coloured blue are the ones that Space destroys.
        enemiesToKill = xd.Take(2).ToList();

        foreach (GameObject enemy in enemiesToKill) {
            enemy.GetComponent<Renderer>().material.color = Color.blue;
        }
    }
    int Angle(GameObject enemy) {
        return (Mathf.Abs((int)Vector3.Angle(transform.forward, enemy.transform.position - transform.position)));
    }
    float Distance(GameObject enemy) {
        return Vector3.Distance(enemy.transform.position, transform.position);
    }
    void DestroyStuff() {
        // enemiesToKill is a list of its own, so removing enemies from enemyList during this loop
        // leaves the enumeration intact.
        foreach (GameObject enemy in enemiesToKill) {
            enemyList.Remove(enemy);
            Destroy(enemy);
        }
    }
    
}
