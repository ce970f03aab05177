/*
 * Drives a boss eye that keeps its lids shut until WakeUp, then tracks the player on the Mobius
 * surface. If lasers are enabled, it runs a timed cycle: a charge phase swells the eye and spawns
 * a delayed hit box at the player, then the beam flashes for the wait time. Update places the beam
 * and runs the countdowns, while FixedUpdate's Animate handles the lids, aiming, scaling and the
 * state machine. Kill switches to a death sequence that sweeps a flashing beam, shrinks and spins
 * the boss, then releases the camera.
 */
using UnityEngine;

public class BossScript : MonoBehaviour
{
    [SerializeField]
    private bool _lasersEnabled;
    /// <summary>
    /// Set by Animate each fixed step: false when the aim point is out of range, true when it is in
    /// range and lasers are enabled.
    /// </summary>
    private bool _doLasers;
    [SerializeField]
    private float _laserFrequency;
    [SerializeField]
    private float _laserWaitTime;
    [SerializeField]
    private Color[] _laserColors;
    [SerializeField]
    private float _stopTimeBeforeLaser;
    [SerializeField, Space]
    private float _maxPlayerDistance;
    private int _colorIndex;
    /// <summary>
    /// Time left on the shown beam; a positive value means a shot is in progress.
    /// </summary>
    private float _laserWaitTimer;
    /// <summary>
    /// Countdown to the next shot, reset to _laserFrequency after each one; once it falls to
    /// _stopTimeBeforeLaser the charge phase starts.
    /// </summary>
    private float _laserTimer;
    private LineRenderer _laser;

    private BossState _state;
    private Renderer[] _rends;
    private Transform _lidsParent, _eyeParent;
    private WorldToMobiusTranslator _translator;
    private PlatformerScript _player;
    private Transform _model;
    private Quaternion[] _startRotLids;
    private ScreenShakeScript _shaker;
    private SoundManager _snd;
    private bool _doChargeSound;
    [SerializeField]
    private GameObject _laserHitBoxPrefab;
    [SerializeField]
    private AudioSource _bossMusic;
    private GameObject _hitBox;
    /// <summary>
    /// Aim point from the previous fixed step, reused when the hit box is gone and drawn as a
    /// gizmo.
    /// </summary>
    private Vector3 _lastPos;
    private CameraScript _cam;

    enum BossState {
        Asleep,
        Look,
        Death
    }

    void Start()
    {
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlatformerScript>();
        _translator = GameObject.FindGameObjectWithTag("Mobius").transform.GetChild(0).GetComponent<WorldToMobiusTranslator>();
        _model = transform.Find("Eye");
        _rends = _model.GetComponentsInChildren<Renderer>();
        _lidsParent = _model.transform.Find("LidParent");
        _eyeParent = _model.transform.Find("EyeParent");
        _shaker = Camera.main.GetComponent<ScreenShakeScript>();
        _cam = Camera.main.GetComponent<CameraScript>();
        _startRotLids = new Quaternion[] {
            _lidsParent.GetChild(0).localRotation,
            _lidsParent.GetChild(1).localRotation,
        };

        // _state starts as Asleep, so the lids are rotated shut here; their open rotations, saved
        // just above, are what the Look animation bobs around.
        if (_state == BossState.Asleep) {
            _lidsParent.GetChild(0).localRotation = Quaternion.Euler(-90, 0, -90);
            _lidsParent.GetChild(1).localRotation = Quaternion.Euler(-90, 0, -90);
        }
        // _laser is only fetched here, so the laser code in Update and the death beam both depend
        // on _lasersEnabled being set.
        if (_lasersEnabled) {
            _laser = GetComponent<LineRenderer>();
            _laser.enabled = false;
            _laserTimer = _laserFrequency;
        }
        _snd = GetComponent<SoundManager>();
    }

    void Update()
    {
        if (_doLasers && _state == BossState.Look) {
            // The beam spans 1 to 9 units along the eye's forward direction and is flattened to z
            // = -10.
            Vector3 pos = transform.position + _eyeParent.forward * 1;
            Vector3 pos2 = transform.position + _eyeParent.forward * 9;
            pos.z = -10;
            pos2.z = -10;
            _laser.SetPositions(new Vector3[] {pos, pos2});

            // When the shown time runs out the beam is hidden; while it is positive, Animate also
            // toggles the beam to make it flicker.
            if (_laserWaitTimer > 0) {
                _laserWaitTimer -= Time.deltaTime;
                if (_laserWaitTimer <= 0) {
                    _laser.enabled = false;
                }
            }

            if (_doLasers && _state == BossState.Look) {
                _laserTimer -= Time.deltaTime;
                if (_laserTimer <= 0) {
                    ShootLaser();
                    _laserTimer = _laserFrequency;
                }
            }  
        }
    }

    void FixedUpdate()
    {
        Animate();
    }

    void ShootLaser() {
        _laserWaitTimer = _laserWaitTime;
        _laser.enabled = true;
        _shaker.Shake(0.2f);
        _snd.Play("LaserHit");
        _snd.Play("Laser");
    }

    void Animate() {
        switch (_state) {
            case BossState.Asleep:
                break;
            case BossState.Look:
                // Eye open and close
                Vector3 rot = _startRotLids[0].eulerAngles;
                // The lid's x angle swings ±5 degrees around its start angle with the fixed-step
                // count, easing 20% toward that target each step.
                rot.x = _startRotLids[0].eulerAngles.x + 5 * Mathf.Sin((FixedTime.fixedFrameCount)*0.07f);
                _lidsParent.GetChild(0).localRotation = Quaternion.Lerp(_lidsParent.GetChild(0).localRotation, Quaternion.Euler(rot), 0.2f);

                rot = _startRotLids[1].eulerAngles;
                rot.x = _startRotLids[1].eulerAngles.x + 5 * Mathf.Sin((FixedTime.fixedFrameCount)*0.07f);
                _lidsParent.GetChild(1).localRotation = Quaternion.Lerp(_lidsParent.GetChild(1).localRotation, Quaternion.Euler(rot), 0.2f);

                
                // Eye follow
                Vector3 playerPos = _translator.GetMobiusPosition(_player.transform.position);
                // During the charge and firing the eye locks onto the hit box, converted to Mobius
                // space, instead of the live player. If the hit box is gone it reuses the last aim
                // minus the 4 units added below, so the offset is not applied twice.
                if (_lasersEnabled) {
                    if (_laserTimer <= _stopTimeBeforeLaser || _laserWaitTimer > 0) {
                        if (_hitBox) {
                            playerPos = _translator.GetMobiusPosition(_hitBox.transform.position);
                        } else {
                            playerPos = _lastPos;
                            playerPos.y -= 4;
                        }
                    }
                }
                // When out of range, lasers stop and the eye turns to a point 30 units back along
                // z.
                if (Vector2.Distance(playerPos, transform.position) > _maxPlayerDistance) {
                    _doLasers = false;
                    playerPos = transform.position + Vector3.back*30;
                } else {
                    playerPos.y += 4;
                    if (_lasersEnabled) {
                        _doLasers = true;
                    }
                }
                // The lids aim 80% of the way from a fixed 180° yaw toward the target and ease 10%
                // per step, so they trail the eye.
                _lidsParent.rotation = Quaternion.Lerp(_lidsParent.rotation, Quaternion.Lerp(Quaternion.Euler(new Vector3(0, -180, 0)) ,Quaternion.LookRotation(playerPos - transform.position), 0.8f), 0.1f);
                _eyeParent.rotation = Quaternion.Lerp(_eyeParent.rotation, Quaternion.LookRotation(playerPos - transform.position), 0.1f);
                _lastPos = playerPos;
                if (_doLasers) {
                    // Every other fixed step while a shot is live, the renderer is toggled, which
                    // makes the beam flicker.
                    if (_laserWaitTimer > 0 && FixedTime.fixedFrameCount % 2 == 0) {
                        _laser.enabled = !_laser.enabled;
                    }
                    if (_laserTimer <= _stopTimeBeforeLaser) {
                        // The eye swells as charge time passes. For example, with
                        // _stopTimeBeforeLaser 1 and _laserTimer 0.5, the elapsed time is 0.5, so
                        // the scale is 1.1 plus a wobble of up to ±0.025 that quickens as charging
                        // goes on.
                        _model.localScale = Vector3.one * (
                            1 +
                            (_stopTimeBeforeLaser-_laserTimer)*0.2f + 
                            (_stopTimeBeforeLaser-_laserTimer)*0.05f*Mathf.Sin(FixedTime.fixedFrameCount*(0.2f-(_stopTimeBeforeLaser-_laserTimer)*0.05f))
                        );
                        // _doChargeSound is re-armed only outside the charge window, so each cycle
                        // plays one charge sound and spawns one hit box. The hit box gets
                        // _stopTimeBeforeLaser as its Delay and _laserWaitTime as its Hold.
                        if (_doChargeSound) {
                            _doChargeSound = false;
                            _snd.Play("Charge");
                            LaserHitBoxScript p = Instantiate(_laserHitBoxPrefab).GetComponent<LaserHitBoxScript>();
                            p.transform.position = _player.transform.position;
                            p.Delay = _stopTimeBeforeLaser;
                            p.Hold = _laserWaitTime;
                            _hitBox = p.gameObject;
                        }
                    } else {
                        _doChargeSound = true;
                        _model.localScale = Vector3.Lerp(_model.localScale, Vector3.one, 0.2f);
                    }


                }

                break;
            case BossState.Death:
                Vector3 behindPos = transform.position + Vector3.back*30;
                _lidsParent.rotation = Quaternion.Lerp(_lidsParent.rotation, Quaternion.Lerp(Quaternion.Euler(new Vector3(0, -180, 0)) ,Quaternion.LookRotation(behindPos - transform.position), 0.8f), 0.1f);
                _eyeParent.rotation = Quaternion.Lerp(_eyeParent.rotation, Quaternion.LookRotation(behindPos - transform.position), 0.1f);
                // Death reuses _laserWaitTimer, which Kill sets to 1, as the length of the
                // sweeping-beam phase.
                _laserWaitTimer -= Time.deltaTime;
                if (_laserWaitTimer > 0) {
                    _laser.enabled = true;
                    Vector3 anchor = transform.position;
                    anchor.z = 10;
                    anchor.x -= 10;
                    _laser.SetPosition(0, anchor);
                    anchor.x += 20;
                    _laser.SetPosition(1, anchor);
                    if (FixedTime.fixedFrameCount % 3 == 0) {
                         // Every third fixed step the beam's start and end colours swap between
                         // green and yellow.
                         _laser.startColor = _laser.startColor == Color.green ? Color.yellow : Color.green;
                        _laser.endColor = _laser.endColor == Color.green ? Color.yellow : Color.green;
                    }
                    _model.localScale = Vector3.one + Vector3.one*(0.1f*Mathf.Sin(2*FixedTime.fixedFrameCount));
                } else {
                    if (_laser.enabled) {
                        _snd.Play("EndFade");
                    }
                    _laser.enabled = false;

                    transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, 0.1f);
                    transform.Rotate(new Vector3(3,3,3));
                    // Once the scale drops to 0.02 the camera leaves its boss zoom; this call
                    // repeats on each later step.
                    if (transform.localScale.x <= 0.02f) {
                        _cam.ZoomToBossEnd();
                    }
                }
                _bossMusic.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Look begins tracking; lasers start only once Animate finds the aim point in range.
    /// </summary>
    public void WakeUp() {
        _state = BossState.Look;
    }

    /// <summary>
    /// Kill relies on Start having run for _cam, _snd and _laser, and the death beam needs lasers
    /// enabled for _laser to exist.
    /// </summary>
    public void Kill() {
        _state = BossState.Death;
        _laserWaitTimer = 1f;
        _cam.ZoomToBoss(transform.position);
        _snd.Play("EndLaser");
        
    }

    void OnDrawGizmos() {
        Gizmos.DrawCube(_lastPos + Vector3.forward*20, Vector3.one);
    }
}
