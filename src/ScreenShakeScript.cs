using UnityEngine;

/// <summary>
/// Offsets the object randomly around its start position by an amount that decays over time.
/// </summary>
public class ScreenShakeScript : MonoBehaviour
{
    [SerializeField] private float _slowdownSpeed, _maxShake;
    private float _shake;
    private Vector3 _startPos;

    // Start is called before the first frame update
    private void Start()
    {
        _startPos = transform.position;
    }

    // Update is called once per frame
    private void Update()
    {
        if (_shake > 0
        ) // screen shake needed for level change to another scene (hide the background in the beginning)
        {
            // Each frame picks a new random offset inside plus or minus the current strength.
            transform.position =
                _startPos + new Vector3(Random.Range(-_shake, _shake), Random.Range(-_shake, _shake), 0f);
            _shake -= _slowdownSpeed * Time.deltaTime;
            if (_shake <= 0) transform.position = _startPos;
        }
    }

    public void Shake(float power)
    {
        // Shakes add up, so overlapping calls shake harder and for longer.
        _shake += power;
    }
}
