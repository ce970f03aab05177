/*
 * A child trigger on the player that tracks which "2D Environment" colliders overlap it. Each
 * fixed step it reports contact on one side, chosen by _type, to the parent's PlatformerScript.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundColliderScript : MonoBehaviour
{
    [SerializeField]
    private ColliderType _type = ColliderType.Bottom;

    private PlatformerScript _player;
    /// <summary>
    /// A set keeps repeated enter events from double counting, and when one collider exits, any
    /// others still overlapping stay counted.
    /// </summary>
    private HashSet<Collider2D> _collisions = new HashSet<Collider2D>();
    private void Start()
    {
        _player = transform.parent.GetComponent<PlatformerScript>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("2D Environment")) {
            _collisions.Add(collision);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("2D Environment")) {
            _collisions.Remove(collision);
        }
    }

    void FixedUpdate()
    {
        // The flag is true while any tracked collider overlaps. It is rewritten every fixed step,
        // so one sensor per side is expected.
        switch (_type) {
            case ColliderType.Left:
                _player.TouchLeft = _collisions.Count > 0;
                break;
            case ColliderType.Right:
                _player.TouchRight = _collisions.Count > 0;
                break;
            case ColliderType.Bottom:
                _player.Grounded = _collisions.Count > 0;
                break;
            case ColliderType.Top:
                _player.TouchTop = _collisions.Count > 0;
                break;
        }
    }

    enum ColliderType {
        Left, Right, Bottom, Top
    }
}
