/*
 * Also runs in the editor. It snaps the tile to a half-unit grid and its sprite size to whole
 * units, then fits the collider to the sprite, shorter and lowered for spikes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileScript : MonoBehaviour
{
    [SerializeField]
    BoxCollider2D _coll;
    [SerializeField]
    SpriteRenderer _rend;
	[SerializeField]
	bool _spike;

    void Update()
    {
		transform.position = new Vector3(Mathf.Round(transform.position.x*2f)/2f, Mathf.Round(transform.position.y*2f)/2f, Mathf.Round(transform.position.z*2f)/2f);
        if (_rend != null&&_coll!=null){
            _rend.size = new Vector2(Mathf.Round(_rend.size.x), Mathf.Round(_rend.size.y));
    		_coll.size = new Vector2(_rend.size.x, _rend.size.y*(_spike?.8f:1f));
			if(_spike)_coll.offset=Vector2.down*.1f;
		}
    }
}
