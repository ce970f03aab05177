/*
 * Takes the key the player carries when the player touches the wall, pulls that key onto the wall,
 * then opens the child locks one by one and finally destroys both key and wall. The trigger hands
 * the key over, FixedUpdate moves it, and once it arrives the _open flag drives the lock sequence.
 */
using UnityEngine;


public class LockedWallScript : MonoBehaviour
{
    private PickupAbleItemScript _key;
    private bool _open;
    private int index;
    private LockScript[] _locks;
    [SerializeField] private int _speed = 10;


    void Start()
    {
        _locks = transform.GetComponentsInChildren<LockScript>();
    }

    void FixedUpdate()
    {
        if (_key)
        {
            // Moves the key 20% of the remaining gap each fixed step; the key's own script is
            // disabled, so nothing else moves it.
            _key.transform.position = Vector3.Lerp(_key.transform.position, transform.position, 0.2f);
            if (Vector3.Distance(_key.transform.position, transform.position) <
                0.1f) // open the locked wall and destroy the key and the wall 
            {
                _key.transform.Rotate(Vector3.forward * 10f);
                _key.transform.localScale *= 0.9f;
                _open = true;
            }
        }

        // One lock opens every _speed fixed frames: with three locks and _speed 10 the locks open
        // at three successive multiples of 10, and key and wall go at the fourth.
        if (_open && FixedTime.fixedFrameCount % _speed == 0) // deactivate locks in row with speed
        {
            if (index >= _locks.Length)
            {
                _key.GetComponent<ScreenWrap3D>().DestroyMe();
                Destroy(_key.gameObject);
                Destroy(gameObject);
                return;
            }

            _locks[index].Open();
            index++;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")) // give player the correct key
        {
            var keys = GameObject.FindGameObjectsWithTag("Key");
            foreach (var k in keys)
            {
                var keyScript = k.GetComponent<PickupAbleItemScript>();
                if (keyScript && keyScript.ObjectToFollow == collision.transform)
                {
                    _key = keyScript;
                    _key.enabled = false;
                    collision.GetComponent<PlatformerScript>().HasItem = false;
                }
            }
        }
    }
}
