using UnityEngine;

/// <summary>
/// Squashes and stretches this object's scale and eases it back to rest; FlipX mirrors the x scale.
/// </summary>
public class Squishy : MonoBehaviour
{
    private Vector3 _restScale;
    private Vector3 _squish;
    private float _speed = 1f;

    public bool FlipX { get; set; }

    private void Awake()
    {
        _restScale = transform.localScale;
        _restScale.x = Mathf.Abs(_restScale.x);
    }

    /// <summary>
    /// Scales by x, y and z, weighted by amount, then eases back to rest at speed.
    /// </summary>
    public void Squish(float x = 1.3f, float y = 0.7f, float z = 1f, float speed = 1f, float amount = 0.5f)
    {
        _squish = new Vector3(x - 1f, y - 1f, z - 1f) * amount;
        _speed = speed;
    }

    private void Update()
    {
        _squish = Vector3.Lerp(_squish, Vector3.zero, 10f * _speed * Time.deltaTime);
        var scale = Vector3.Scale(_restScale, Vector3.one + _squish);
        if (FlipX) scale.x = -scale.x;
        transform.localScale = scale;
    }
}
