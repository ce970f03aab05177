/*
 * Once the Mobius script on this object reports game over, hides one object and shows the listed
 * ones; checking that the hidden object is still active limits the swap to once.
 */
using UnityEngine;

public class DemoScript : MonoBehaviour
{
    [SerializeField]
    private GameObject _disable;
    [SerializeField]
    private GameObject[] _enable;
    private MobiusScript _mobius;

    void Start()
    {
        _mobius = GetComponent<MobiusScript>();
    }

    void Update()
    {
        
        if (_mobius.GameOver && _disable.activeSelf) {
            _disable.SetActive(false);
            foreach (GameObject enable in _enable)
            {
                enable.SetActive(true);
            }
        }
    }
}
