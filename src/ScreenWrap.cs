/*
 * Keeps an object inside a horizontal band of LevelWidth around LevelCenter by moving it across
 * when it passes an edge. It also mirrors _spriteToCopy into two copies placed one LevelWidth to
 * each side, so the crossing looks seamless. Awake builds the copies and registers with the
 * ScaleScript on "Mobius Cam". Update keeps the copies synced and shows them only near an edge,
 * and DestroyMe removes them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenWrap : MonoBehaviour
{
	public GameObject _spriteToCopy;
	SpriteRenderer _playerSprite;
	SpriteRenderer _copyLeft, _copyRight;
	public float LevelWidth;
	public Vector2 LevelCenter;
	[HideInInspector]
	public bool DisableMe;
	public bool Display = true;

	public virtual void Awake()
	{
		// Copies made by InstantiateCopy arrive with DisableMe set, so they stop here instead of
		// making copies of their own.
		if (DisableMe) { enabled = false; return;
		}
		_copyLeft = InstantiateCopy().GetComponent<SpriteRenderer>();
		_copyRight = InstantiateCopy().GetComponent<SpriteRenderer>();
		if (_spriteToCopy.GetComponent<ScreenWrap>())
		{
			_copyLeft.GetComponent<ScreenWrap>().DisableMe = true;
			_copyRight.GetComponent<ScreenWrap>().DisableMe = true;
		}
		_playerSprite = _spriteToCopy.GetComponent<SpriteRenderer>();

		GameObject.Find("Mobius Cam").GetComponent<ScaleScript>().WrapScripts.Add(this);
	}

	/// <summary>
	/// A copy of _spriteToCopy; a ScreenWrap on it carries DisableMe into its own Awake, which runs
	/// inside Instantiate.
	/// </summary>
	protected GameObject InstantiateCopy()
	{
		ScreenWrap copiedWrap = _spriteToCopy.GetComponent<ScreenWrap>();
		bool copiedDisabled = copiedWrap && copiedWrap.DisableMe;
		if (copiedWrap) copiedWrap.DisableMe = true;
		GameObject copy = Instantiate(_spriteToCopy);
		if (copiedWrap) copiedWrap.DisableMe = copiedDisabled;
		return copy;
	}

	public virtual void Update()
	{
		var width = LevelWidth;
		// Above y 20 the wrap width grows to 120, but the copies and Display still use LevelWidth.
		if (transform.position.y > 20f && LevelWidth<120f)
		{
			width = 120f;
		}
		_copyLeft.transform.position = _spriteToCopy.transform.position + LevelWidth * Vector3.left;
		_copyRight.transform.position = _spriteToCopy.transform.position + LevelWidth * Vector3.right;
		_copyLeft.transform.localScale = _spriteToCopy.transform.localScale;
		_copyRight.transform.localScale = _spriteToCopy.transform.localScale;
        //update sprite to be the same, not 100% needed yet but good practice to keep them always synced
		_copyLeft.sprite = _playerSprite.sprite;
		_copyRight.sprite = _playerSprite.sprite;

		//set position based off screen wrap dimension
		if (transform.position.x>LevelCenter.x+width/2f)
		{
			transform.position += width * Vector3.left;
		}
		else if (transform.position.x<LevelCenter.x-width/2f)
		{
			transform.position += width * Vector3.right;
		}
		// This is true only within 2 units of either edge; with center 0 and width 40, that means
		// x from 18 to 22 or from -22 to -18.
		Display = (Mathf.Abs(transform.position.x-(LevelCenter.x+LevelWidth/2f))<2f || Mathf.Abs(transform.position.x-(LevelCenter.x-LevelWidth/2f)) < 2f);
		_copyLeft.gameObject.SetActive(Display);
		_copyRight.gameObject.SetActive(Display);
	}

	public virtual void DestroyMe()
	{
		Destroy(_copyLeft.gameObject);
		Destroy(_copyRight.gameObject);
	}
}
