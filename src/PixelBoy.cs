/*
 * Pixelates the camera image by copying each frame into a small temporary texture w pixels wide
 * with point filtering, then stretching it back out. Update keeps the height at the camera's
 * aspect, so w 720 on a 1920×1080 view gives h 405.
 */
using UnityEngine;


[ExecuteInEditMode]
[AddComponentMenu("Image Effects/PixelBoy")]
public class PixelBoy : MonoBehaviour
{
    public int w = 720;
    private int h;

    public Camera cam;


    protected void Start()
    {
        cam = GetComponent<Camera>();

        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }
    }

    private void Update()
    {
        var aspect = (float) cam.pixelHeight / cam.pixelWidth;
        h = Mathf.RoundToInt(w * aspect);
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        source.filterMode = FilterMode.Point;
        var rb1 = RenderTexture.GetTemporary(w, h, -1);
        rb1.filterMode = FilterMode.Point;
        Graphics.Blit(source, rb1);
        Graphics.Blit(rb1, destination);
        RenderTexture.ReleaseTemporary(rb1);
    }
}
