/*
 * Starts a coroutine that waits one second, logs, and then yields enum2. Unity runs enum2 as a
 * nested coroutine, which logs one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestCoroutines : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(enum1());
    }
    IEnumerator enum1() {
        yield return new WaitForSeconds(1);
        Debug.Log("starting enum2");
        yield return enum2();
    }
    IEnumerator enum2() {
        yield return null;
        Debug.Log("enum2");
    }
}
