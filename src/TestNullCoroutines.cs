/*
 * Stores the Coroutine handle of a one-frame routine. Half a second later, after that routine has
 * finished, it logs whether the handle compares equal to null, followed by the handle itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class TestNullCoroutines : MonoBehaviour
{
    Coroutine coroutine;
    // Start is called before the first frame update
    void Start()
    {
        coroutine = StartCoroutine(Sinething());
        StartCoroutine(smth2());
    }
    IEnumerator Sinething() {
        yield return null;
        Debug.Log("Finished");
    }
    IEnumerator smth2(){
        yield return new WaitForSeconds(.5f);
        Debug.Log("Is coroutine null?: " + (coroutine == null));
        Debug.Log(coroutine);
    }
}
