/*
 * Waits _waitTimer seconds and starts the credits song, then moves the credits down, easing toward
 * _speed while y is above _stopY. After that it eases to a stop and shows the thank-you object.
 */
using UnityEngine;

public class CreditsScript : MonoBehaviour
{
    [SerializeField]
    private float _waitTimer;
    [SerializeField]
    private float _speed, _stopY;
    [SerializeField]
    private GameObject _creditsSong, _thankYou;

    private float _vel;

    void Update()
    {
        transform.Translate(Vector3.down*_vel*Time.deltaTime);
        if (_waitTimer > 0) {
            _waitTimer -= Time.deltaTime;
            if (_waitTimer <= 0) {
                _creditsSong.SetActive(true);
            }
        } else {
            if (transform.position.y > _stopY) {
                _vel = Mathf.Lerp(_vel, _speed, Time.deltaTime*0.5f);
            } else {
                _vel = Mathf.Lerp(_vel, 0, Time.deltaTime*2);
                _thankYou.SetActive(true);
            }
            _vel = Mathf.Clamp(_vel, 0, _speed);
        }
    }
}
