/*
 * Spins its first child cube. On the first player contact it kills the boss, hides the cube, and
 * destroys one LaserHitBox-tagged object if any exists.
 */
using UnityEngine;

public class EndingScript : MonoBehaviour
{
    [SerializeField]
    private BossScript _boss;

    private Transform _cube;
    private bool _doKill = true;

    void Start()
    {
        _cube = transform.GetChild(0);
    }

    void Update()
    {
        _cube.Rotate(new Vector3(Time.deltaTime*20, Time.deltaTime*40, Time.deltaTime*30));
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && _doKill) {
            _boss.Kill();
            _cube.gameObject.SetActive(false);
            _doKill = false;
            if (GameObject.FindGameObjectWithTag("LaserHitBox")) {
                Destroy(GameObject.FindGameObjectWithTag("LaserHitBox"));
            }
        }
    }
}
