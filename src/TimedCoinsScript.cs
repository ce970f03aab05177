/*
 * Runs a timed coin challenge over this object's child coins. Only the first coin shows until it
 * is collected; then all appear and a countdown of _coinsTime seconds starts. Collecting every
 * coin plays a success sound and removes the group a second later. If time runs out, the collected
 * coins are taken back from the UI count and the whole set respawns at its start positions.
 * FixedUpdate adds ticking sounds and blinking near the deadline.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimedCoinsScript : MonoBehaviour
{
	[SerializeField]
	float _coinsTime;
	[SerializeField]
	GameObject _coinPrefab;
	float _timer;
	List<Vector2> _startPositions = new List<Vector2>();
	bool _showCoins;
	bool _doOnce;
	bool _hasTakenAllCoins;
	GameObject _firstCoin;
	CoinUIScript _ui;
	SoundManager _snd;
	bool sndOne;

	void Start()
    {
		_ui = GameObject.FindGameObjectWithTag("CoinUI").GetComponent<CoinUIScript>();
		_snd = GetComponent<SoundManager>();
		for (int i = 0; i < transform.childCount; i++)
        {
			_startPositions.Add(transform.GetChild(i).transform.position);
			transform.GetChild(i).GetChild(0).GetComponent<Renderer>().materials[0].color=Color.blue;
			transform.GetChild(i).GetChild(0).GetComponent<Renderer>().materials[1].color = Color.cyan;
			if (i > 0)
            {
				transform.GetChild(i).gameObject.SetActive(false);
            }
			else
            {
				_firstCoin = transform.GetChild(i).gameObject;
			}
        }
    }

    // Update is called once per frame
    void Update()
    {
		// Runs on the first frame rather than in Start, and adds one less than the child count to
		// the UI maximum.
		if (!_doOnce)
        {
			_doOnce = true;
			for (int i = 0; i < transform.childCount-1; i++)
            {
				_ui.AddToMax(1);
            }
        }
		if (!_hasTakenAllCoins&&transform.childCount == 0)
        {
			_hasTakenAllCoins = true;
			_snd.Play("Success", false, 0f, 1f);
			// Leaves one second on the timer, so the deadline branch destroys this object one
			// second later.
			_timer = _coinsTime-1f;
        }
		// A destroyed coin compares equal to null, so this fires once the first coin is collected.
		if (!_showCoins && _firstCoin==null)
        {
			_showCoins = true;
			foreach (Transform child in transform)
            {
				child.gameObject.SetActive(true);
			}
		}
		if (_showCoins)
        {
			_timer += Time.deltaTime;
			if (_timer >= _coinsTime)
            {
				if (transform.childCount > 0)
                {
					_showCoins = false;
					_timer = 0f;
					_snd.Play("Stop", false, 0f, 0.5f);
					// Takes back the coins collected this round: with 5 start positions and 2
					// coins left, it adds -3.
					_ui.AddCoin(-_startPositions.Count + transform.childCount);
					for (int i = 0; i < transform.childCount; i++)
                    {
						Destroy(transform.GetChild(i).gameObject);
					}
					for (int i = 0; i < _startPositions.Count; i++)
                    {
						var coin = Instantiate(_coinPrefab, transform);
						coin.transform.position = _startPositions[i];
						coin.transform.GetChild(0).GetComponent<Renderer>().materials[0].color = Color.blue;
						coin.transform.GetChild(0).GetComponent<Renderer>().materials[1].color = Color.cyan;

						if (i>0)
                        {
							coin.SetActive(false);
                        }
						else
                        {
							_firstCoin = coin;
                        }
					}
                }
                else
                {
					Destroy(gameObject);
                }
            }
        }
	}

    private void FixedUpdate()
    {
		var fromDone = Mathf.Abs(_timer - _coinsTime);
		if (_showCoins&&transform.childCount>0)
        {
			if (fromDone < 2f)
			{
				// Blinks each coin's first child every 10 fixed frames between 1 and 2 seconds
				// from the end, and every 5 in the last second.
				if (FixedTime.fixedFrameCount % (fromDone>1f?10:5) == 0)
                {
					foreach (Transform child in transform)
                    {
						var childObj = child.GetChild(0).gameObject;
						childObj.SetActive(!childObj.activeSelf);
                    }
                }
			}
			var fixedTicker = 30;
			if (fromDone < 2f)
				fixedTicker = 15;
            if ( FixedTime.fixedFrameCount % fixedTicker == 0)
			{
				if (sndOne)
				{
					_snd.Play("Tick1", false, 0, 0.5f);
				}
				else
				{
					_snd.Play("Tick2", false, 0, 0.5f);
				}
				sndOne = !sndOne;
			}
		}
    }
}
