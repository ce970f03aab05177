/*
 * Checks small view scripts in isolation. VideoScrubScript sets the VideoPlayer's playback speed.
 * PixelBoy renders the camera into a low-resolution texture and shows it on screen in 2 by 2
 * blocks. TileScript snaps tile positions and sizes, fits the collider, and lowers a spike tile's
 * top. A CloudScript drifts to the right.
 */
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class ViewTests : World
{
    [Fact]
    public void VideoScrubSetsThePlaybackSpeed()
    {
        var go = new GameObject("Video", typeof(VideoPlayer));
        var scrub = go.AddComponent<VideoScrubScript>();
        Engine.Step();
        scrub.SetSpeed(0.5f);
        Assert.Equal(0.5f, go.GetComponent<VideoPlayer>().playbackSpeed);
    }

    [Fact]
    public void PixelBoyShowsWhatTheCameraRenderedOnTheScreenInBlocks()
    {
        var cam = new GameObject("Camera").AddComponent<Camera>();
        var pixel = cam.gameObject.AddComponent<PixelBoy>();
        pixel.w = 160;
        for (var y = 0; y < cam.pixelHeight; y++)
        for (var x = 0; x < cam.pixelWidth; x++)
            cam.Source.SetPixel(x, y, new Color(x % 7 / 7f, y % 5 / 5f, 0));
        Engine.Step();
        // For a w of 160, PixelBoy sets its private h to 90, a 16 by 9 shape.
        Assert.Equal(90, Private<int>(pixel, "h"));
        for (var y = 0; y < cam.pixelHeight; y++)
        for (var x = 0; x < cam.pixelWidth; x++)
            Assert.Equal(cam.Source.GetPixel(x / 2 * 2, y / 2 * 2), Camera.Screen.GetPixel(x, y));
        // Point filtering keeps the blocks sharp instead of blending them.
        Assert.Equal(FilterMode.Point, cam.Source.filterMode);
    }

    [Fact]
    public void TilesSnapAndSizeTheirColliderAndCloudsDrift()
    {
        var tiles = new BoxCollider2D[2];
        for (var i = 0; i < 2; i++)
        {
            var go = new GameObject("Tile");
            // This position tests the snapping: 1.3 and 2.76 go to 1.5 and 3, the nearest half
            // units, and z goes to 0.
            go.transform.position = new Vector3(1.3f, 2.76f, 0.1f);
            var rend = go.AddComponent<SpriteRenderer>();
            rend.size = new Vector2(2.4f, 1.2f);
            tiles[i] = go.AddComponent<BoxCollider2D>();
            // Engine.Set returns the component, so the three private fields are set in a chain;
            // only the second tile is a spike.
            Engine.Set(Engine.Set(Engine.Set(go.AddComponent<TileScript>(), "_coll", tiles[i]), "_rend", rend), "_spike", i == 1);
        }

        var cloud = new GameObject("Cloud").AddComponent<CloudScript>();
        Engine.Step(50);
        Assert.Equal(new Vector3(1.5f, 3, 0), tiles[0].transform.position);
        Assert.Equal(new Vector2(2, 1), tiles[0].GetComponent<SpriteRenderer>().size);
        // The sprite size of 2.4 by 1.2 snaps to 2 by 1, and a plain tile's collider matches it.
        Assert.Equal(new Vector2(2, 1), tiles[0].size);
        Assert.Equal(new Vector2(2, 0.8f), tiles[1].size);
        // The spike collider is 0.2 shorter and centered 0.1 lower, spanning -0.5 to 0.3: its
        // bottom is kept and its top lowered by 0.2.
        Assert.Equal(new Vector2(0, -0.1f), tiles[1].offset);
        // After 50 steps the cloud has moved from x 0 to x 1, within 4 decimals.
        Assert.Equal(1f, cloud.transform.position.x, 4);
    }
}
