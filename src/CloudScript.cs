/*
 * Drifts the cloud one unit per second along its own right axis.
 */
using UnityEngine;

public class CloudScript : MonoBehaviour {
    void Update() {
        transform.Translate(Vector3.right*Time.deltaTime);
    }
}
