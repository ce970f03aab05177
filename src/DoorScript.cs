/*
 * An exit door that opens through OpenDoor or the _open inspector flag, showing particles and the
 * open animation. When the player enters while it is open, the player's control and physics are
 * switched off. Each frame the sprite then fades and the player is pulled to the door; once nearly
 * transparent, the Mobius script's Win is called.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    [SerializeField]
    private bool _open;

    private Squishy _squish;
    private Animator _anim;
    private GameObject _part;
    private SoundManager _snd;
    private SpriteRenderer _player;
    private bool _playOnce = true;

    void Start()
    {
        _squish = GetComponent<Squishy>();
        _anim = GetComponent<Animator>();
        if (transform.Find("Particles")) {
            _part = transform.Find("Particles").gameObject;
        }
        _snd = GetComponent<SoundManager>();
        if (_open) {
            // _part is only set when a Particles child exists, so an open door needs one.
            _part.SetActive(true);
            _anim.SetBool("Open", true);
        }
    }

    void Update()
    {
        if (_player) {
            _player.color = Color.Lerp(_player.color, Color.clear, 0.05f);
            _player.transform.parent.position = Vector3.Lerp(_player.transform.parent.position, transform.position, 0.1f);
            // Clearing _player ends the fade so Win is called only once.
            if (_player.color.a <= 0.05f) {
                _player = null;
                GameObject.FindGameObjectWithTag("Mobius").GetComponent<MobiusScript>().Win();
            }
        }
    }

    public void OpenDoor() {
        _squish.Squish();
        _open = true;
        _part.SetActive(true);
        _anim.SetBool("Open", true);
        _snd.Play("Open");
       _snd.Play("Jingle", false, 0f, 0.5f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (_open && collision.CompareTag("Player")) {
            _player = collision.gameObject.transform.Find("Sprite").GetComponent<SpriteRenderer>();
            _player.transform.parent.GetComponent<PlatformerScript>().enabled = false;
            _player.transform.parent.GetComponent<Rigidbody2D>().isKinematic = true;
            // The enter sound plays only on the first entry, even if the trigger fires again.
            if ( _playOnce) {
                _snd.Play("Enter");
                _playOnce = false;
            }
        }
    }
}
