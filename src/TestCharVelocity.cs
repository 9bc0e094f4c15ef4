/*
 * Moves a CharacterController forward at one unit per second with SimpleMove for 100 frames. It
 * then logs the velocity the controller reports, once before and once after a single zero-speed
 * move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestCharVelocity : MonoBehaviour
{
    CharacterController characterController;
    // Start is called before the first frame update
    void Start()
    {
        characterController = GetComponent<CharacterController>();
        StartCoroutine(mOVEMENT());
    }

    IEnumerator mOVEMENT() {
        for (int i = 0; i < 100; i++) {
            characterController.SimpleMove(Vector3.forward);
            yield return null;
        }
        yield return null;
        Debug.Log(characterController.velocity);
        // The zero move comes one frame after the first log, so the second log shows the velocity
        // after stopping.
        characterController.SimpleMove(Vector3.zero);
        yield return null;
        Debug.Log(characterController.velocity);
    }
}
