using UnityEngine;
using Xunit;

public class CameraTests : World
{
    [Fact]
    public void SwitchViewCyclesTheWaypointsWhileZoomIsAllowed()
    {
        CameraScript script = null;
        Engine.Build(() => script = Scenes.MainCamera());
        var cam = script.GetComponent<Camera>();
        // Without any input the view stays at orthographic size 8.
        Engine.Step(40);
        Assert.Equal(8f, cam.orthographicSize, 2);
        Hold("SwitchView");
        Engine.Step(40);
        Assert.Equal(4f, cam.orthographicSize, 2);
        Assert.Equal(10f, script.transform.position.x, 2);
        // SwitchView is released for a step so the next hold counts as a new press.
        Hold("SwitchView", false);
        Engine.Step();
        Hold("SwitchView");
        Engine.Step(40);
        Assert.Equal(8f, cam.orthographicSize, 2);

        Hold("SwitchView", false);
        Engine.Step();
        Hold("SwitchView");
        Engine.Step();
        // Zoom is turned off one step after this press, and only the position is then checked to
        // reach the waypoint at x 20.
        script.CanZoom = false;
        Engine.Step(40);
        Assert.Equal(20f, script.transform.position.x, 2);
    }

    [Fact]
    public void CloseUpCameraFollowsThePlayerMappedOntoTheSheet()
    {
        Transform player = null, closeUp = null;
        Engine.Build(() =>
        {
            player = new GameObject("Player") { tag = "Player" }.transform;
            var texCam = new GameObject("Texture Cam").AddComponent<Camera>();
            texCam.transform.position = new Vector3(0, 0, -10);
            texCam.targetTexture = new RenderTexture(200, 100, 24);
            var sheet = new GameObject("Sheet");
            sheet.transform.position = new Vector3(10, 0, 0);
            closeUp = new GameObject("Close Up").transform;
            Engine.Set(closeUp.gameObject.AddComponent<CloseUpCameraScript>(), "_translator", Quad(sheet, texCam));
        });
        // Viewport (0.75, 0.75) lands on the 4 x 2 quad centred at x 10: 10 - 2 + 0.75 * 4 = 11,
        // -1 + 0.75 * 2 = 0.5.
        player.position = new Vector3(5, 2.5f, 0);
        Engine.Step();
        Assert.Equal(new Vector3(11, 0.5f, 0), closeUp.position);
        // A point outside the texture camera's view leaves the close-up at the origin.
        player.position = new Vector3(50, 0, 0);
        Engine.Step();
        Assert.Equal(Vector3.zero, closeUp.position);
    }
}
