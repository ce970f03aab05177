/*
 * Watches the pickup item on this object and, on the first frame it reports being picked up, wakes
 * the boss and starts the level scroll exactly once.
 */
using UnityEngine;

public class BossKeyScript : MonoBehaviour
{
    [SerializeField]
    private BossScript _boss;

    [SerializeField]
    private BossLevelScrollScript _scroll;

    private PickupAbleItemScript _item;

    private bool _once;

    void Start()
    {
        _item = GetComponent<PickupAbleItemScript>();
    }

    void Update()
    {
        if (_item.PickedUp && !_once) {
            _once = true;
            _boss.WakeUp();
            _scroll.Scroll();
        }
    }
}
