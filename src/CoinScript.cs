/*
 * Spins a coin model in 30-degree steps every 10 fixed steps. When the player touches it, the coin
 * removes its collider, adds a coin to the UI counter, and plays a hop-and-shrink before
 * destroying itself.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour
{
    private Transform _model;
    private Collider2D _col;
    private int timer;

    void Start()
    {
        _model = transform.Find("Model");
        _col = GetComponent<Collider2D>();
    }

    void FixedUpdate()
    {
        if (FixedTime.fixedFrameCount % 10 == 0) {
            _model.transform.Rotate(Vector3.up * 30);
        }

        // A missing collider marks the coin as collected.
        if (!_col)
        {
            _model.transform.localPosition = Vector3.up * 1.5f * Mathf.Sin(timer*0.4f);
            _model.transform.localScale *= 0.98f;
            timer++;
            // The hop rises to 1.5 and falls back; it passes -0.5 at timer 9, ending the coin.
            if (_model.transform.localPosition.y < -0.5f) {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player")) {
            Destroy(_col);
            GameObject.FindGameObjectWithTag("CoinUI").GetComponent<CoinUIScript>().AddCoin();
        }
    }
}
