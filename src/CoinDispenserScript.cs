using UnityEngine;

public class CoinDispenserScript : MonoBehaviour
{
    [SerializeField]
    private GameObject _coinPrefab;
    [SerializeField]
    private int _rate, _amount;
    [SerializeField]
    private float _force;
    [SerializeField]
    private int _ratePerFrame;
    public bool Shoot;

    void Update()
    {
        if (Input.GetMouseButtonDown(0)) {
            Shoot = true;
        }
    }

    void FixedUpdate()
    {
        // Once Shoot is set, every _rate fixed steps spawn _ratePerFrame coins until _amount
        // coins are out; _rate must be non-zero.
        if (Shoot && FixedTime.fixedFrameCount % _rate == 0) {
            for (int i = 0; i < _ratePerFrame && _amount > 0; i++) {
                Rigidbody2D rb = Instantiate(_coinPrefab).GetComponent<Rigidbody2D>();
                rb.transform.position = transform.position;
                // Sideways push is an integer from -5 to 4, since int Random.Range excludes its
                // maximum.
                rb.AddForce(transform.up*_force + transform.right*Random.Range(-5, 5), ForceMode2D.Impulse);
                _amount--;
            }
        }

    }
}
