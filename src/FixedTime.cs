/*
 * A static count of fixed steps; each instance adds one per step, so one instance should exist.
 */
using UnityEngine;

public class FixedTime : MonoBehaviour
{
    public static int fixedFrameCount;

    private void FixedUpdate() {
        fixedFrameCount++;
    }
}
