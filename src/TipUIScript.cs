/*
 * Fades a tip's text and shadow in after a delay and drifts it along a slow sine path. It fades
 * the tip out once _clicked is set by game over, a mouse press or Click.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipUIScript : MonoBehaviour
{
	[SerializeField]
	bool _clickToRemove;
	[SerializeField]
	float _offsetToAnim;
	[SerializeField]
	float _waitBeforeDisplay=2f;
	[SerializeField]
	bool _disappearOnGameOver=true;

	Text _text;
	Shadow _shadow;
	RectTransform _rect;
	Vector3 _startPos;
	MobiusScript _mobius;
	Color _startText;
	Color _startShadow;
	bool _clicked;

	void Start()
    {
		_text = GetComponent<Text>();
		_shadow = GetComponent<Shadow>();

		_startShadow = _shadow.effectColor;
		_shadow.effectColor = Color.clear;
		if (_text)
        {
			_startText = _text.color;
			_text.color = Color.clear;
        }
		_rect = GetComponent<RectTransform>();
		_startPos = _rect.anchoredPosition;
		if (GameObject.FindGameObjectWithTag("Mobius")) _mobius = GameObject.FindGameObjectWithTag("Mobius").GetComponent<MobiusScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // && binds tighter than ||, so either the game-over case or a click with _clickToRemove
        // sets _clicked.
        if (_disappearOnGameOver && _mobius && _mobius.GameOver || Input.GetMouseButtonDown(0)&&_clickToRemove)
		{
			_clicked = true;
        }
        
    }

    private void FixedUpdate()
    {
        _waitBeforeDisplay -= Time.deltaTime;
        if (_waitBeforeDisplay <= 0f)
        {
            // Moves 5% of the way toward the start color each fixed step while shown, and 20%
            // toward clear once clicked.
            if (_text) _text.color = Color.Lerp(_text.color, _clicked ? Color.clear : _startText, !_clicked ? 0.05f : 0.2f);
            _shadow.effectColor = Color.Lerp(_shadow.effectColor, _clicked ? Color.clear : _startShadow, !_clicked ? 0.05f : 0.2f); 
		}
		// Offsets up to 20 units horizontally and 10 vertically; _offsetToAnim shifts the phase in
		// frames.
		var pX = 20 * Mathf.Sin((FixedTime.fixedFrameCount + _offsetToAnim) * .02f);
		var pY = 10 * Mathf.Sin((FixedTime.fixedFrameCount + _offsetToAnim) * .01f);
		_rect.anchoredPosition = _startPos + new Vector3(pX, pY, 0f);
	}

	public void Click()
    {
		_clicked = true;
    }
}
