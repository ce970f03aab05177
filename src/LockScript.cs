/*
 * Shrinks and spins a lock away once Open is called, with its collider off and a sound played.
 * Each fixed step scales it by 0.8, so from scale 1 it is destroyed on the 14th step.
 */
using UnityEngine;

public class LockScript : MonoBehaviour
{
    private bool _open;

    private SoundManager _snd;

    private void Start()
    {
        _snd = GetComponent<SoundManager>();
    }

    private void FixedUpdate()
    {
        if (_open)
        {
            transform.localScale *= 0.8f;
            transform.Rotate(Vector3.forward * 20f);
            if (transform.localScale.x <= 0.05f)
            {
                Destroy(gameObject);
            }
        }
    }

    internal void Open()
    {
        GetComponent<Collider2D>().enabled = false;
        _open = true;
        _snd.Play("Remove");
    }
}
