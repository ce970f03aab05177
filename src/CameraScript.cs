/*
 * Eases the camera each frame toward one of its waypoint cameras, matching that camera's position
 * and orthographic size; the SwitchView button cycles through the waypoints. ZoomToBoss overrides
 * this with a faster ease to a fixed framing until ZoomToBossEnd is called.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public bool CanZoom = true;
    [SerializeField]
    private Camera[] _waypoints;
    private int _index;
    private Camera _cam;
    public bool DoBossMovement;
    private bool _bossZoom;
    private Vector3 _bossPos;

    void Start()
    {
        _cam = GetComponent<Camera>();
    }

    void Update()
    {
        if (Input.GetButtonDown("SwitchView") && CanZoom) {
            _index++;
            if (_index >= _waypoints.Length) {
                _index = 0;
            }
        }

        // With zooming off, the view is forced back to the first waypoint.
        if (!CanZoom) {
            _index = 0;
        }

        if (_bossZoom) {
            // Each frame closes 40% of the gap, so the boss framing settles within a few frames.
            transform.position = Vector3.Lerp(transform.position, _bossPos, 0.4f);
            _cam.orthographicSize = Mathf.Lerp(_cam.orthographicSize, 5, 0.4f);
        } else {
            transform.position = Vector3.Lerp(transform.position, _waypoints[_index].transform.position, 0.2f);
            _cam.orthographicSize = Mathf.Lerp(_cam.orthographicSize, _waypoints[_index].orthographicSize, 0.2f);
        }
    }

    internal void ZoomToBoss(Vector3 position)
    {
        _bossPos = position;
        // z is fixed at -15 whatever the boss's depth.
        _bossPos.z = -15;
        _bossZoom = true;
    }

    internal void ZoomToBossEnd()
    {
        _bossZoom = false;
    }
}
