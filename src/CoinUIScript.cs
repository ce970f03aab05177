/*
 * Shows collected versus total coins as "n/goal". The goal counts Coin-tagged objects at start
 * plus any AddToMax additions. AddCoin only raises a counter; each fixed step compares it with the
 * number on screen. On a change, the icon wobbles and the text shakes, and when the goal is
 * reached both turn gold and the exit door opens if one was found.
 */
using UnityEngine.UI;
using UnityEngine;

public class CoinUIScript : MonoBehaviour
{
    private int _goalAmount, _collected;
    [SerializeField]
    private Color _goldCol;
    private Image _coin;
    private Text _text;
    private RectTransform _textRect;
    private Vector2 _textRectStart;
    private float _amplitude;
    private Squishy _squish;
    private DoorScript _exit;
    private float _shake;
    private bool _squished;

    void Start()
    {
        _goalAmount = GameObject.FindGameObjectsWithTag("Coin").Length;
        _coin = transform.Find("Coin").GetComponent<Image>();
        _text = _coin.transform.Find("Text").GetComponent<Text>();
        _text.text = "0/" + _goalAmount.ToString();
        _textRect = _text.GetComponent<RectTransform>();
        _textRectStart = _textRect.anchoredPosition;
        _squish = GetComponent<Squishy>();
        if (GameObject.FindGameObjectWithTag("Door"))
        {
            _exit = GameObject.FindGameObjectWithTag("Door").GetComponent<DoorScript>();
        }
    }

    internal void AddToMax(int amount = 1)
    {
        _goalAmount += amount;
    }

    void FixedUpdate()
    {
        // Plays a single squish on the first fixed step.
        if (!_squished)
        {
            _squish.Squish();
            _squished = true;
        }
        // The "/goal" suffix is stripped here and re-appended at the end of the step, so the parse
        // below sees only the shown count.
        int slashIndex = _text.text.IndexOf("/");
        _text.text = _text.text.Substring(0, slashIndex);
        _coin.transform.localEulerAngles = new Vector3(0, _amplitude * Mathf.Sin(FixedTime.fixedFrameCount*0.2f), _coin.transform.localEulerAngles.z);
        _textRect.anchoredPosition = Vector2.Lerp(_textRect.anchoredPosition, _textRectStart + Vector2.up * Random.Range(-_shake, _shake) + Vector2.right * Random.Range(-_shake, _shake), 0.2f);
        // Each change adds 20 to the wobble amplitude, capped at 50, and 20 to the shake, capped
        // at 100; both decay at the end of every step.
        if (int.Parse(_text.text) != _collected)
        {
            _amplitude += 20;
            if (_amplitude > 50) {
                _amplitude = 50;
            }

            _shake += 20;
            if (_shake > 100) {
                _shake = 100;
            }

            _text.text = _collected.ToString();

            // This is only checked when the count changes, so the gold effect and door opening
            // fire when the shown count first equals the goal.
            if (int.Parse(_text.text) == _goalAmount) {
                _coin.color = _goldCol;
                _text.color = _goldCol;
                _squish.Squish();
                if (_exit) {
                    _exit.OpenDoor();
                }
            }
        }
        _amplitude = Mathf.MoveTowards(_amplitude, 0, 10*Time.fixedDeltaTime);
        _shake = Mathf.Lerp(_shake, 0, 0.1f);
        _text.text += "/" + _goalAmount.ToString();
    }

    public void AddCoin(int amount = 1) {
        _collected += amount;
    }
}
