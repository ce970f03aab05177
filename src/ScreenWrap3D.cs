using UnityEngine;

/// <summary>
/// 3D variant that copies the whole GameObject and also syncs rotation, without any sprite
/// swapping.
/// </summary>
public class ScreenWrap3D : ScreenWrap
{
	GameObject _copyModelLeft;
	GameObject _copyModelRight;
	public bool DoWrap=true;

    //intantiates copies of everything we have to double up so when it moves over the border it doesn't immediately flash revealing another spot
	public override void Awake()
	{
		// Base Awake is not called, so no sprite copies are made.
		if (DisableMe) { enabled = false; return;
		}
		_copyModelLeft = InstantiateCopy();
		_copyModelRight = InstantiateCopy();

		GameObject.Find("Mobius Cam").GetComponent<ScaleScript>().WrapScripts.Add(this);
	}

	// Update is called once per frame
	public override void Update()
	{
        //update the position based off a multiplier of the level width keeping the copies up to par
		_copyModelLeft.transform.position = _spriteToCopy.transform.position + LevelWidth * Vector3.left;
		_copyModelRight.transform.position = _spriteToCopy.transform.position + LevelWidth * Vector3.right;
		_copyModelLeft.transform.localScale = _spriteToCopy.transform.localScale;
		_copyModelRight.transform.localScale = _spriteToCopy.transform.localScale;
		_copyModelLeft.transform.localRotation = _spriteToCopy.transform.localRotation;
		_copyModelRight.transform.localRotation = _spriteToCopy.transform.localRotation;

        //checks if it should loop the player positions(used for some instances like the player doesn't loop the copies)
		if(DoWrap)
		{
			// With DoWrap false the position is left alone, but the copies still follow and show
			// near the edges.
			if (transform.position.x > LevelCenter.x + LevelWidth / 2f)
			{
				transform.position += LevelWidth * Vector3.left;
			}
			else if (transform.position.x < LevelCenter.x - LevelWidth/2f)
			{
				transform.position += LevelWidth * Vector3.right;
			}
		}
		// Unlike the base class, this always uses LevelWidth, with no raise to 120 at height.
		Display = (Mathf.Abs(transform.position.x - (LevelCenter.x + LevelWidth / 2f)) < 2f || Mathf.Abs(transform.position.x - (LevelCenter.x - LevelWidth / 2f)) < 2f);

		_copyModelLeft.SetActive(Display);
		_copyModelRight.SetActive(Display);
	}

	/// <summary>
	/// True when x is more than threshold inside both edges. With center 0, width 100 and threshold
	/// 5, that is -45 &lt; x &lt; 45.
	/// </summary>
	public bool InLevel(float threshold){
		return (transform.position.x < LevelCenter.x+LevelWidth/2f-threshold && transform.position.x > LevelCenter.x-LevelWidth/2f+threshold);
	}

	public override void DestroyMe()
	{
		Destroy(_copyModelLeft);
		Destroy(_copyModelRight);
	}
}
