/*
 * Player controller that reads input in Update, runs its own velocity model in FixedUpdate, writes
 * it to the Rigidbody2D each step, and plays the death sequence. Grounded and the Touch flags are
 * public and are only read here. Death comes from Kill, from spikes or from falling to y 12 or
 * lower. After a short delay the death sound plays, the sprite turns away, and MobiusScript.Lost
 * is called once. While dead, or while ScaleScript is morphing, the body is frozen and no movement
 * runs.
 */
using UnityEngine;

public class PlatformerScript : MonoBehaviour
{
    private Animator _anim;
    private Rigidbody2D _rb;
    private SpriteRenderer _rend;

    [HideInInspector] public bool Grounded;

    [HideInInspector] public bool TouchLeft;

    [HideInInspector] public bool TouchRight;

    [HideInInspector] public bool TouchTop;

    [SerializeField] private float _acceleration;
    [SerializeField] private float _airAcceleration;

    [SerializeField] private Vector2 _maxSpeed;

    [SerializeField] private float _drag;

    [SerializeField] private float _jumpHeight, _grav;

    private Vector2 _velocity;

    private Vector2 _inputMovement;

    private bool _jump;
    private bool _isJumping;
    private int _notGroundedTimer;

    private bool _hasLetGo;
    private bool _dead;
    private float _deadTimer = 1f;

    private Squishy _squish;

    private SoundManager _snd;
    private ScaleScript _scaler;
    private bool _run;
    private bool _once;
    private Vector2 _prevPos;
    private int _stuckTimer;

    // ReSharper disable once InconsistentNaming
    public bool HasItem { get; internal set; }


    // Start is called before the first frame update
    private void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _rend = transform.Find("Sprite").GetComponent<SpriteRenderer>();
        _anim = _rend.GetComponent<Animator>();
        _squish = _anim.GetComponent<Squishy>();
        _snd = GetComponent<SoundManager>();
        _snd.Play("Start");
        if (GameObject.Find("Mobius Cam")) _scaler = GameObject.Find("Mobius Cam").GetComponent<ScaleScript>();
    }


    internal void Kill()
    {
        _dead = true;
        // The short timer starts the death sound after 0.1 seconds, instead of the one second that
        // spikes leave in place.
        _deadTimer = 0.1f;
    }

    // Update is called once per frame
    private void Update()
    {
        _inputMovement = new Vector2(Input.GetAxisRaw("Horizontal"), 0);
        // A press while already jumping is ignored. A press in the air before a jump starts stays
        // pending in _jump until Grounded, since ApplyJump only consumes it on the ground.
        if (Input.GetButtonDown("Jump") && !_isJumping)
        {
            _jump = true;
            _hasLetGo = false;
        }

        _run = Input.GetButton("Run");
        if (_isJumping && Input.GetButtonUp("Jump"))
        {
            _hasLetGo = true;
        }

        if (transform.position.y <= 12f) // player needs to die as its under the deathzone
        {
            _dead = true;
            // Falling below the death zone shortens a longer timer to 0.1 but never lengthens a
            // shorter one.
            if (_deadTimer > 0.1f) _deadTimer = 0.1f;
        }

        Animate();
    }

    private void Animate()
    {
        if (_dead)
        {
            if (_deadTimer > 0f)
            {
                _deadTimer -= Time.deltaTime;
                if (_deadTimer <= 0f) _snd.Play("Death");
            }
            else
            {
                _rend.transform.localRotation = Quaternion.RotateTowards(_rend.transform.localRotation,
                    Quaternion.Euler(0f, 90f, 0f), 5f);
                // Lost is raised only after the death sound has finished, and _once limits it to a
                // single call.
                if (!_snd.IsPlaying("Death") && !_once)
                {
                    _once = true;
                    GameObject.FindGameObjectWithTag("Mobius").GetComponent<MobiusScript>().Lost();
                }
            }

            return;
        }

        _anim.SetBool("Walking", Grounded && _inputMovement.x != 0);
        _anim.SetBool("Jumping", _isJumping);


        if (_inputMovement.x != 0) _squish.FlipX = _inputMovement.x < 0f;
    }


    private void FixedUpdate()
    {
        if (_dead || _scaler && _scaler.Morphing) // can't interact with anything anymore :(
        {
            _rb.isKinematic = true;
            _rb.velocity = Vector2.zero;
            _rb.simulated = false;
            return;
        }

        _rb.isKinematic = false;
        _rb.simulated = true;

        // Order matters: input and drag shape x, gravity and jump set y, the limits clamp both,
        // and wall contacts zero the blocked parts last, so no later step pushes back into a wall
        // before ApplyVelocity.
        DoMovement();

        ApplyDrag();

        ApplyGravity();

        ApplyJump();

        LimitXYVelocity();

        StopOnTouch();

        if (Grounded) // ground detection to enable walking sound
            _notGroundedTimer = 0;
        else
            _notGroundedTimer++;

        // walking sound effect, determines running or normal
        if (_inputMovement != Vector2.zero && _notGroundedTimer < 2)
            if (FixedTime.fixedFrameCount % (!_run ? 10 : 5) == 0)
                _snd.Play("Walk");

        // simple stuck determination
        if (_prevPos == (Vector2) transform.position)
            if (_notGroundedTimer > 2 || _isJumping)
                _stuckTimer++;

        // pops the player out of stuck regions by translating him on the x and y axis
        if (_stuckTimer > 2)
        {
            // A body that stays put for three counted steps while airborne or jumping is nudged
            // 0.1 up and 0.1 sideways, in the direction given by the sign of the sprite's x scale.
            transform.Translate((Vector2.up + Vector2.right * Mathf.Sign(_rend.transform.localScale.x)) * 0.1f);
            _stuckTimer = 0;
        }


        _prevPos = transform.position;

        ApplyVelocity();
    }

    private void StopOnTouch() // needed to stop the player on walls crazy me 0_0
    {
        if (TouchLeft && _velocity.x < 0f) _velocity.x = 0f;
        if (TouchRight && _velocity.x > 0f) _velocity.x = 0f;
        if (TouchTop && _velocity.y > 0f) // key and lock sometimes results in slight bugged hitbox
        {
            _velocity.y = 0f;
            _hasLetGo = true;
        }
    }

    /// <summary>
    /// Gravity is three times stronger while falling than while rising; on the ground y is zeroed
    /// unless a jump is starting or running.
    /// </summary>
    private void ApplyGravity()
    {
        if (!Grounded)
            _velocity.y -= _velocity.y > 0f ? _grav : _grav * 3f;
        else if (!_isJumping && !_jump) _velocity.y = 0f;
    }

    private void ApplyJump()
    {
        if (!TouchTop)
        {
            if (_jump && Grounded)
            {
                _isJumping = true;
                _jump = false;
                _velocity.y = _jumpHeight;
                _snd.Play("Jump");
            }
            else if (Grounded && _velocity.y < 0f)
            {
                // Reached only while _isJumping or _jump is set, since ApplyGravity otherwise
                // zeroes y on the ground.
                _isJumping = false;
                _squish.Squish();
                _snd.Play("Land");
            }

            // Holding Jump keeps y at full jump speed for the first 10 airborne fixed steps, so a
            // short tap gives a lower jump; releasing the button or hitting the ceiling ends it.
            if (!Grounded && _isJumping && _notGroundedTimer < 10 && Input.GetButton("Jump") && !_hasLetGo)
                _velocity.y = _jumpHeight;
        }
    }

    private void ApplyVelocity()
    {
        // The body's velocity is overwritten with _velocity here, so whatever the physics did to
        // it is not read back, which is why StopOnTouch handles walls.
        _rb.velocity = _velocity;
    }

    private void ApplyDrag()
    {
        // Drag is full while grounded or in the first two airborne steps and half after that, so
        // momentum lasts longer in the air.
        _velocity.x = Mathf.Lerp(_velocity.x, 0f, _notGroundedTimer <= 2 ? _drag : _drag / 2f);
    }

    private void LimitXYVelocity()
    {
        var maxSpeed = _maxSpeed;
        // Running raises the horizontal cap by 3, so a cap of 5 becomes 8.
        if (_run) maxSpeed.x += 3f;
        _velocity.x = Mathf.Clamp(_velocity.x, -maxSpeed.x, maxSpeed.x);
        _velocity.y = Mathf.Clamp(_velocity.y, -maxSpeed.y, maxSpeed.y);
    }

    private void DoMovement()
    {
        _velocity += _inputMovement * (!_isJumping ? _acceleration : _airAcceleration);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Coin"))
        {
            _squish.Squish(1, 2, 1, 1, 0.1f);
            _snd.Play("Coin");
        }

        if (collision.CompareTag("Spikes"))
        {
            _dead = true;
            _snd.Play("Hurt");
        }
    }
}
