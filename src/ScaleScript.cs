/*
 * Drives the sheet's fold between three states, Mobius, Shrinked and Normal, each with its own
 * pair of blend-shape weights, level width and render texture width. Start snaps straight to the
 * values of the chosen State. Update then eases toward them every frame, applies width and center
 * to every ScreenWrap in WrapScripts, rebuilds the camera's render texture at the eased width, and
 * reports Morphing while the weights are still moving. Mouse clicks switch State within the limit
 * set by _ability, and the Normal state also sets MobiusScript.Locked.
 */
using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class ScaleScript : MonoBehaviour
{
    [SerializeField] private float _lerpSpeed;
    /// <summary>
    /// The x, y and z parts hold the texture widths for Mobius, Shrinked and Normal.
    /// </summary>
    [SerializeField] private Vector3 _textureRange;
    /// <summary>
    /// Level widths, in the same x, y, z order as _textureRange.
    /// </summary>
    [SerializeField] private Vector3 _levelWidthRange;

    public bool Morphing { get; private set; }

    public enum MobiusState
    {
        Mobius,
        Shrinked,
        Normal
    }

    /// <summary>
    /// Every entry gets its width and center from here each frame; this class only reads the list
    /// and adds nothing to it.
    /// </summary>
    [HideInInspector] public List<ScreenWrap> WrapScripts = new List<ScreenWrap>();

    /// <summary>
    /// Sets which clicks change State. Folding from Normal needs Mobius or Shrinked, shrinking from
    /// Mobius needs Shrinked, and growing from Shrinked back to Mobius is always allowed.
    /// </summary>
    [SerializeField] [Space] private MobiusState _ability = MobiusState.Normal;
    [SerializeField] private SkinnedMeshRenderer _morph;

    [SerializeField] private RenderTexture _renderTexture;

    [SerializeField] private CameraScript _camScript;

    private MobiusScript _mobius;

    public MobiusState State;
    private Camera _cam;

    private SoundManager _snd;


    private Vector2 _startTextureDimensions;

    private float _newWidth;

    private Vector2 _startWrapCenter;

    private void Start()
    {
        _snd = GetComponent<SoundManager>();
        _cam = GetComponent<Camera>();

        _startTextureDimensions = new Vector2(_cam.targetTexture.width, _cam.targetTexture.height);

        _newWidth = _textureRange.x;

        // The player's wrap center at start is the base center for every state; only Normal moves
        // its x to half the width.
        _startWrapCenter = GameObject.FindGameObjectWithTag("Player").GetComponent<ScreenWrap>().LevelCenter;

        _mobius = _morph.transform.parent.GetComponent<MobiusScript>();

        switch (State)
        {
            case MobiusState.Mobius:
                _morph.SetBlendShapeWeight(0, 0f);
                _morph.SetBlendShapeWeight(1, 0f); // max blend shape left (folded sheet of paper like a sandwich)
                foreach (var w in WrapScripts)
                {
                    w.LevelWidth = _levelWidthRange.x;
                    w.LevelCenter = _startWrapCenter;
                }

                // The old texture is released and replaced by one of this state's width, keeping
                // height and depth, and the mesh material is pointed at the new one.
                if (_cam.targetTexture != null) // recreate texture to fit two sheets 
                {
                    _newWidth = _textureRange.x;
                    var height = _cam.targetTexture.height;
                    var depth = _cam.targetTexture.depth;
                    _cam.targetTexture.Release();
                    _cam.targetTexture = new RenderTexture((int) _newWidth, height, depth);
                    _morph.materials[0].SetTexture("_MainTex", _cam.targetTexture);
                }

                break;

            case MobiusState.Shrinked:
                _morph.SetBlendShapeWeight(0, 100f); // max blend shape right (shrinked sheet of paper)
                _morph.SetBlendShapeWeight(1, 0f);
                foreach (var w in WrapScripts)
                {
                    w.LevelWidth = _levelWidthRange.y;
                    w.LevelCenter = _startWrapCenter;
                }

                if (_cam.targetTexture != null) // recreate texture to fit this level
                {
                    _newWidth = _textureRange.y;
                    var height = _cam.targetTexture.height;
                    var depth = _cam.targetTexture.depth;
                    _cam.targetTexture.Release();
                    _cam.targetTexture = new RenderTexture((int) _newWidth, height, depth);
                    _morph.materials[0].SetTexture("_MainTex", _cam.targetTexture);
                }

                break;

            case MobiusState.Normal:
                _morph.SetBlendShapeWeight(0, 0f);
                _morph.SetBlendShapeWeight(1, 100f); // max blend shape left sandwich closed -> sheet of paper again
                foreach (var w in WrapScripts)
                {
                    w.LevelWidth = _levelWidthRange.z;
                    w.LevelCenter = _startWrapCenter;
                    // Normal puts the center x at half the width, so width 40 gives x 20.
                    w.LevelCenter.x = _levelWidthRange.z / 2f; // center of x-axis
                }

                if (_cam.targetTexture != null) // recreate texture to fit this level
                {
                    _newWidth = _textureRange.z;
                    var height = _cam.targetTexture.height;
                    var depth = _cam.targetTexture.depth;
                    _cam.targetTexture.Release();
                    _cam.targetTexture = new RenderTexture((int) _newWidth, height, depth);
                    _morph.materials[0].SetTexture("_MainTex", _cam.targetTexture);
                }

                break;
        }
    }

    private void Update()
    {
        var leftBlendShape = 0f; // wrapping level a bit confusing but works somehow (S shape)
        var rightBlendShape = 0f;
        var width = _levelWidthRange.x;
        var newWidth = _textureRange.x;
        var newCenter = _startWrapCenter;
        // Locked and CanZoom are reset every frame, and only the Normal case sets Locked back to
        // true, so mouse steering is off exactly while Normal is the target; CanZoom stays false.
        _mobius.Locked = false;
        _camScript.CanZoom = false;
        switch (State)
        {
            case MobiusState.Mobius:
                // base values
                break;
            case MobiusState.Shrinked:
                leftBlendShape = 100f;
                width = _levelWidthRange.y;
                newWidth = _textureRange.y;
                break;
            case MobiusState.Normal:
                rightBlendShape = 100f;
                width = _levelWidthRange.z;
                newWidth = _textureRange.z;
                // As at start, the center x is half the width.
                newCenter.x = width / 2f;
                _mobius.Locked = true;
                break;
        }

        // blend shape and texture lerps, applying values
        _morph.SetBlendShapeWeight(0, Mathf.Lerp(_morph.GetBlendShapeWeight(0), leftBlendShape, _lerpSpeed));
        _morph.SetBlendShapeWeight(1, Mathf.Lerp(_morph.GetBlendShapeWeight(1), rightBlendShape, _lerpSpeed));
        foreach (var w in WrapScripts)
        {
            w.LevelWidth = Mathf.Lerp(w.LevelWidth, width, _lerpSpeed);
            w.LevelCenter = Vector3.Lerp(w.LevelCenter, newCenter, _lerpSpeed);
        }

        // The render texture is recreated every frame at the lerped width so the sheet image
        // widens or narrows smoothly; the old one is destroyed.
        if (_cam.targetTexture != null)
        {
            // The width eases like the weights and is truncated to whole pixels when the texture
            // is made.
            _newWidth = Mathf.Lerp(_newWidth, newWidth, _lerpSpeed);
            var height = _cam.targetTexture.height;
            var depth = _cam.targetTexture.depth;
            _cam.targetTexture.Release();
            Destroy(_cam.targetTexture);
            _cam.targetTexture = new RenderTexture((int) _newWidth, height, depth);
            _morph.materials[0].SetTexture("_MainTex", _cam.targetTexture);
        }

        // Morphing stays true until both weights are within 1 of their targets; PlatformerScript
        // freezes its body while it is set.
        Morphing = Mathf.Abs(_morph.GetBlendShapeWeight(0) - leftBlendShape) > 1f ||
                   Mathf.Abs(_morph.GetBlendShapeWeight(1) - rightBlendShape) > 1f;


        // input toggle from state to state
        if (Input.GetMouseButtonDown(0))
            switch (State)
            {
                case MobiusState.Mobius:
                    if (_ability == MobiusState.Shrinked)
                    {
                        State = MobiusState.Shrinked;
                        _snd.Play("Shrink");
                    }

                    break;
                case MobiusState.Shrinked:
                    State = MobiusState.Mobius;
                    _snd.Play("Grow");
                    break;
                // A click in Normal goes to Mobius, never straight to Shrinked, and no click leads
                // back to Normal.
                case MobiusState.Normal:
                    if (_ability == MobiusState.Mobius || _ability == MobiusState.Shrinked)
                    {
                        State = MobiusState.Mobius;
                        _snd.Play("Fold");
                    }

                    break;
            }
    }
}
