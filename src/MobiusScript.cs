/*
 * Steers the sheet with the mouse, plays the sweep into and out of a level, and then loads the
 * next scene or reloads the current one. Update turns mouse motion into a decaying torque unless
 * Locked is set. FixedUpdate shakes the object in on entry and, once Win or Lost sets GameOver,
 * slides it 60 units right before loading. Start also saves the current build index as
 * ContinueLevel, which the menu reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// ReSharper disable once CheckNamespace
public class MobiusScript : MonoBehaviour
{
    [SerializeField] private bool _rotateIn;

    [SerializeField] private float _acceleration;

    [SerializeField] private float _maxSpeed, _drag;

    [SerializeField] private bool _boss;
    private float _wipeInAmplitude = -60f;
    private Vector3 _torque;

    public bool Locked;

    // ReSharper disable once MemberCanBePrivate.Global
    public bool GameOver;
    private bool _lost;

    private Vector3 _startPos;
    private int _wipeInFrame;

    private float _quitTimer;

    [SerializeField] private AudioSource _ambient, _move;

    private SoundManager _snd;
    private bool _isOverridingAmbient;

    // Start is called before the first frame update
    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        _startPos = transform.position;
        _snd = GetComponent<SoundManager>();
        if (_rotateIn) _wipeInAmplitude = 0;
        PlayerPrefs.SetInt("ContinueLevel", SceneManager.GetActiveScene().buildIndex);
    }

    private void Update()
    {
        // Locked set in ScaleScript
        if (!_boss)
        {
            if (Locked)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, 0.1f);
            }
            else
            {
                _torque += new Vector3(-Input.GetAxis("Mouse Y") * _acceleration * Time.deltaTime,
                    Input.GetAxis("Mouse X") * _acceleration * Time.deltaTime, 0f);
                _torque = Vector3.ClampMagnitude(_torque, _maxSpeed);
                // Drag is a fraction per frame: with _drag 0.1, a torque of 10 drops to 9 in a
                // frame without mouse input, and the clamp before it keeps bursts at or under
                // _maxSpeed.
                _torque = Vector3.Lerp(_torque, Vector3.zero, _drag);
                transform.Rotate(_torque);
            }
        }

        if (Input.GetKeyDown(KeyCode.R)) Lost();
        if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
    }

    private void FixedUpdate()
    {
        if (GameOver) // scene transition out
        {
            transform.position = Vector3.Lerp(transform.position, _startPos + Vector3.right * 60f, 0.1f);
            if (Vector3.Distance(transform.position, _startPos + Vector3.right * 60f) <= 0.2f)
            {
                var sceneIdx = SceneManager.GetActiveScene().buildIndex;
                // A loss reloads the same build index and a win loads the next one.
                var idxAddition = _lost ? 0 : 1;
                SceneManager.LoadScene(sceneIdx + idxAddition);
            }

            _ambient.volume = Mathf.MoveTowards(_ambient.volume, 0f, 0.05f);
        }
        else // scene transition in
        {
            var wipePos = _startPos;
            wipePos.x = _startPos.x + _wipeInAmplitude * Mathf.Sin(_wipeInFrame * 0.4f);
            transform.position = wipePos;
            _wipeInAmplitude = Mathf.Lerp(_wipeInAmplitude, 0f, 0.1f);
            _wipeInFrame++;
            // Ambient volume follows the shake, which starts at -60 unless _rotateIn zeroes it and
            // loses 10% per step; the value only rises above zero once the amplitude is under 30
            // in size, at the 7th step.
            _ambient.volume = 1f - Mathf.Abs(_wipeInAmplitude / 30f);

            // Movement volume scales with spin speed and reaches 1 when the torque magnitude
            // equals a quarter of _acceleration; after OverrideAmbient this line no longer runs.
            if (!_isOverridingAmbient) _move.volume = _torque.magnitude / (_acceleration / 4f);
        }
    }

    internal void Lost()
    {
        GameOver = true;
        _lost = true;
        _snd.Play("LevelExit");
    }

    public void Win()
    {
        GameOver = true;
        _snd.Play("LevelExit");
    }

    public void OverrideAmbient(float volume)
    {
        _move.volume = volume;
        _isOverridingAmbient = true;
    }
}
