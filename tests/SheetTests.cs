/*
 * Tests the Mobius sheet on level 1 and the ScaleScript camera that folds, shrinks and grows it.
 * The sheet wipes in from off center while its ambient sound rises. It turns with the mouse and
 * keeps turning with a capped, damped spin, and rights itself in the Normal state. From Normal, a
 * click folds the sheet into the Mobius state; later clicks alternate Shrink and Grow, halving or
 * restoring the level width and render texture. The player is frozen while the sheet morphs, and
 * without the ability clicks change nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SheetTests : World
{
    [Fact]
    public void MouseTiltsTheSheetWhichWipesInAndKeepsTurning()
    {
        Level();
        var sheet = Get<MobiusScript>("Mobius");
        var ambient = sheet.GetComponent<AudioSource>();
        Engine.Step(3);
        // Three steps in, the sheet is still off center during its wipe-in.
        Assert.NotEqual(0f, sheet.transform.position.x);
        Input.SetAxis("Mouse X", 2f);
        Engine.Step(10);
        Input.SetAxis("Mouse X", 0f);
        var turned = sheet.transform.rotation.eulerAngles.y;
        Assert.InRange(turned, 1f, 180f);
        Engine.Step(10);
        // The sheet keeps turning after the mouse stops.
        Assert.True(sheet.transform.rotation.eulerAngles.y > turned + 1f);
        Engine.Step(80);
        Assert.InRange(sheet.transform.position.x, -0.01f, 0.01f);
        Assert.True(ambient.volume > 0.99f);

        Get<ScaleScript>("Mobius Cam").State = ScaleScript.MobiusState.Normal;
        Engine.Step(60);
        // In the Normal state the sheet returns to within 1 degree of no rotation.
        Assert.True(Quaternion.Angle(sheet.transform.rotation, Quaternion.identity) < 1f);
        Hold("Escape");
        Engine.Step();
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void SpinIsClampedAndDamped()
    {
        Level();
        var sheet = Get<MobiusScript>("Mobius");
        Input.SetAxis("Mouse Y", -100f);
        Engine.Step(5);
        var before = sheet.transform.rotation;
        Engine.Step();
        // Even with a huge Mouse Y, the turn per step is capped between 2.5 and 3 degrees.
        Assert.InRange(Quaternion.Angle(before, sheet.transform.rotation), 2.5f, 3f);
        Input.SetAxis("Mouse Y", 0f);
        Engine.Step(200);
        before = sheet.transform.rotation;
        Engine.Step();
        // After 200 idle steps the spin has decayed to under 0.01 degrees per step.
        Assert.True(Quaternion.Angle(before, sheet.transform.rotation) < 0.01f);
    }

    [Fact]
    public void ClicksFoldShrinkAndGrowTheSheet()
    {
        var player = Level();
        var scaler = Get<ScaleScript>("Mobius Cam");
        var paper = GameObject.Find("Paper").GetComponent<SkinnedMeshRenderer>();
        var wrap = player.GetComponent<ScreenWrap>();
        scaler.State = ScaleScript.MobiusState.Normal;
        Engine.Step(30);
        // In the Normal state, blend shape 1 is at full weight and the level is centered at x 20.
        Assert.Equal(100f, paper.GetBlendShapeWeight(1), 0);
        Assert.Equal(20f, wrap.LevelCenter.x, 1);
        var texture = scaler.GetComponent<Camera>().targetTexture;
        Engine.Step();
        // One step later the camera has no render texture.
        Assert.True(texture == null);

        Click();
        Assert.Equal(ScaleScript.MobiusState.Mobius, scaler.State);
        Assert.Contains("Fold", AudioSource.Played);
        Engine.Step(2);
        Assert.True(scaler.Morphing);
        // While the sheet morphs, the player's physics is switched off.
        Assert.False(player.GetComponent<Rigidbody2D>().simulated);
        Engine.Step(40);
        Assert.False(scaler.Morphing);
        Assert.True(paper.GetBlendShapeWeight(1) < 1f);
        // Once folded, blend shape 1 is near 0 and the render texture is about 512 wide.
        Assert.InRange(scaler.GetComponent<Camera>().targetTexture.width, 505, 512);

        Click();
        Assert.Contains("Shrink", AudioSource.Played);
        Engine.Step(40);
        Assert.True(paper.GetBlendShapeWeight(0) > 99f);
        Assert.InRange(wrap.LevelWidth, 20f, 20.1f);
        // Shrinking halves both the level width, 40 to 20, and the texture width, about 512 to
        // 256.
        Assert.InRange(scaler.GetComponent<Camera>().targetTexture.width, 256, 260);

        Click();
        // The state stays Mobius; this click grows the sheet back instead of unfolding it.
        Assert.Equal(ScaleScript.MobiusState.Mobius, scaler.State);
        Assert.Contains("Grow", AudioSource.Played);
        Engine.Step(40);
        Assert.InRange(wrap.LevelWidth, 39.9f, 40f);
    }

    [Fact]
    public void PlayerFrozenWhileTheSheetShrinksTakesNoCoinUntilItSettles()
    {
        var player = Level();
        var label = GameObject.Find("Text").GetComponent<Text>();
        Click();
        Engine.Step(2);
        // The player is placed on the coin at x 16 while the sheet is still morphing.
        player.transform.position = new Vector3(16, 14, 0);
        Engine.Step(5);
        Assert.True(Get<ScaleScript>("Mobius Cam").Morphing);
        // No coin is taken during the morph; it counts once the sheet settles.
        Assert.Equal("0/2", label.text);
        Engine.Step(40);
        Assert.Equal("1/2", label.text);
    }

    [Fact]
    public void WithoutTheAbilityAClickChangesNothing()
    {
        Level();
        var scaler = Get<ScaleScript>("Mobius Cam");
        scaler.State = ScaleScript.MobiusState.Normal;
        Engine.Set(scaler, "_ability", ScaleScript.MobiusState.Normal);
        Click();
        Engine.Step();
        Assert.Equal(ScaleScript.MobiusState.Normal, scaler.State);
        // Without the ability the sheet also stays Locked.
        Assert.True(Get<MobiusScript>("Mobius").Locked);
    }
}
