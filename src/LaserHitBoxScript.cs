/*
 * A laser hit zone placed at y = 15 with its collider off. After Delay seconds it enables the
 * collider and emits 30 particles, then destroys itself after Hold more seconds. It drifts right
 * at 2 units per second throughout and kills the player on contact.
 */
using UnityEngine;

public class LaserHitBoxScript : MonoBehaviour
{
    [HideInInspector]
    public float Delay;
    [HideInInspector]
    public float Hold;
    private Collider2D _col;
    private ParticleSystem _part;

    void Start()
    {
        _col = GetComponent<Collider2D>();
        _col.enabled = false;
        _part = GetComponent<ParticleSystem>();
        Vector3 pos = transform.position;
        pos.y = 15;
        transform.position = pos;
    }

    void Update()
    {
        if (Delay > 0) {
            Delay -= Time.deltaTime;
            if (Delay <= 0) {
                _col.enabled = true;
                _part.Emit(30);
            }
        }
        // Hold only counts down once the collider is on, so the object's total life is Delay plus
        // Hold.
        if (_col.enabled) {
            Hold -= Time.deltaTime;
            if (Hold <= 0) {
                Destroy(gameObject);
            }
        }
        transform.position += Time.deltaTime*Vector3.right*2;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")) {
            collision.GetComponent<PlatformerScript>().Kill();
        }
    }
}
