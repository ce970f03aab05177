/*
 * A carryable item that attaches to the first player who touches it while holding nothing, then
 * trails behind with a bounce and a bounce sound. The trigger sets ObjectToFollow and the player's
 * HasItem and can activate linked objects. FixedUpdate moves the item toward its target and
 * handles screen wrap itself, because Start turns off its ScreenWrap3D wrapping. PickedUp mirrors
 * whether there is a target, and LockedWallScript finds the item through ObjectToFollow.
 */
using UnityEngine;

public class PickupAbleItemScript : MonoBehaviour
{
    public bool PickedUp;
    [SerializeField] private float _frequency, _amplitude;

    [SerializeField] private GameObject[] _objectsToActivate;

    private Transform _model;
    private Vector3 _startLocalModelPos;

    [HideInInspector] public Transform ObjectToFollow;
    private Rigidbody2D _rb;

    private ScreenWrap3D _wrap;
    private PlatformerScript _playerScript;
    private SoundManager _snd;

    private bool _bounceSwitch;
    // Start is called before the first frame update

    void Start()
    {
        _model = transform.Find("Model");
        _startLocalModelPos = _model.localPosition;
        _wrap = GetComponent<ScreenWrap3D>();
        _wrap.DoWrap = false;
        _snd = GetComponent<SoundManager>();
    }

    private void FixedUpdate()
    {
        if (ObjectToFollow)
        {
            // follow it without wrapping around
            if (Vector2.Distance(transform.position, ObjectToFollow.position) < _wrap.LevelWidth / 2)
            {
                var followPos = Vector3.Lerp(transform.position, ObjectToFollow.position + Vector3.up * 0.6f,
                    0.05f);
                if (_playerScript && _playerScript.Grounded)
                {
                    // While the player is grounded, the height closes 20% of the remaining gap per
                    // step on top of the 5% from the first lerp.
                    followPos.y = Mathf.Lerp(followPos.y, ObjectToFollow.position.y + 0.6f, 0.2f);
                }

                transform.position = followPos;
            }
            else // follow with wrapping around
            {
                var followPos = ObjectToFollow.position;
                if (followPos.x < transform.position.x)
                    // player crossed left border
                    transform.position += Vector3.left * _wrap.LevelWidth;
                else // player crossed right border
                    transform.position += Vector3.right * _wrap.LevelWidth;
            }

            // Animation of bouncing and sound effect bouncing
            if (_playerScript && _playerScript.Grounded)
            {
                // The hop height is the absolute sine times the distance to the player, so an item
                // right beside the player barely bounces; at distance 1 with amplitude 0.5, it
                // peaks at 0.5.
                _model.transform.localPosition = _startLocalModelPos +
                                                 Vector3.up * Mathf.Abs(_amplitude *
                                                                        Vector2.Distance(transform.position,
                                                                            ObjectToFollow.position) *
                                                                        Mathf.Sin(FixedTime.fixedFrameCount *
                                                                                  _frequency));

                if (FixedTime.fixedFrameCount % 17 == 0)
                {
                    // The sound plays on every 17th fixed frame, but only when the item trails by
                    // more than 0.3 horizontally.
                    if (Mathf.Abs(transform.position.x - ObjectToFollow.position.x) > 0.3f)
                    {
                        _bounceSwitch = !_bounceSwitch;
                        _snd.Play("Bounce", volume: 0.15f);
                    }
                }
            }
        }

        // Rotate around y-axis in intervals
        if (FixedTime.fixedFrameCount % 10 == 0) _model.Rotate(Vector3.up * 30f);

        PickedUp = ObjectToFollow != null;
    }

    // Activate action 
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a player without an item can grab, and an item already following someone ignores
        // further touches.
        if (collision.CompareTag("Player") && !ObjectToFollow && !collision.GetComponent<PlatformerScript>().HasItem)
        {
            ObjectToFollow = collision.transform;
            _snd.Play("Grab");
            _playerScript = collision.GetComponent<PlatformerScript>();
            _playerScript.HasItem = true;
            if (_objectsToActivate.Length > 0)
            {
                foreach (var o in _objectsToActivate)
                {
                    o.SetActive(true);
                }
            }
        }
    }
}
