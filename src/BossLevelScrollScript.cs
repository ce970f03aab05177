/*
 * Moves this object right once Scroll is called. Its speed accelerates up to a cap and it stops at
 * a fixed x. Each frame the speed fraction goes to the Mobius ambient override, and the camera
 * shakes when scrolling starts and when it stops.
 */
using UnityEngine;

public class BossLevelScrollScript : MonoBehaviour
{
    [SerializeField]
    private float _scrollSpeed;
    [SerializeField]
    private float _scrollAcceleration;
    [SerializeField]
    private float _maxX;
    
    private bool _moving;
    private Vector2 _vel;

    private MobiusScript _mobius;
    private ScreenShakeScript _shake;

    void Start()
    {
        _mobius = GameObject.FindGameObjectWithTag("Mobius").GetComponent<MobiusScript>();
        _shake = Camera.main.GetComponent<ScreenShakeScript>();
    }

    void Update()
    {
        if (_moving) {
            // Velocity grows by _scrollAcceleration per second and is clamped to 0.._scrollSpeed,
            // so it never reverses or overshoots the cap.
            _vel.x += _scrollAcceleration * Time.deltaTime;
            _vel.x = Mathf.Clamp(_vel.x, 0, _scrollSpeed);
        }

        // The ratio runs from 0 to 1 because of the clamp above; _scrollSpeed must be non-zero.
        _mobius.OverrideAmbient(_vel.x/_scrollSpeed);
        transform.position += (Vector3)_vel * Time.deltaTime;

        // Snaps back to _maxX. The stronger shake plays only on the frame motion ends, because
        // _moving is cleared right after it.
        if (transform.position.x >= _maxX) {
            Vector3 pos = transform.position;
            pos.x = _maxX;
            transform.position = pos;
            if (_moving) {
                _shake.Shake(2);
            }
            _moving = false;
            _vel.x = 0;
        }
    }

    public void Scroll() {
        _moving = true;
        _shake.Shake(1);
        Camera.main.GetComponent<CameraScript>().DoBossMovement = true;
    }
}
