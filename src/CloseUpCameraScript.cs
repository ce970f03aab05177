/*
 * Keeps this camera at the player's position mapped onto the Mobius surface by the assigned
 * translator, updating every frame.
 */
using UnityEngine;

public class CloseUpCameraScript : MonoBehaviour
{
    [SerializeField]
    private WorldToMobiusTranslator _translator;

    private Transform _target;

    void Start()
    {
        _target = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        transform.position = _translator.GetMobiusPosition(_target.position);
    }

    void OnDrawGizmos() {
    }
}
