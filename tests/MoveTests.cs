/*
 * Checks the player's movement on the flat ground from World.PlayerOnGround: walking, and a held
 * jump that rises and lands back at the start height. It also checks sprite flipping on turning, a
 * wall block that stops the player, and a higher speed while Run is held.
 */
using UnityEngine;
using Xunit;

public class MoveTests : World
{
    [Fact]
    public void PlayerWalksRightJumpsAndLandsBackOnTheGround()
    {
        var player = PlayerOnGround();
        Input.SetAxis("Horizontal", 1);
        Engine.Step(30);
        var walked = player.transform.position;
        Assert.True(walked.x > 5f && player.Grounded);
        Assert.Contains("Walk", AudioSource.Played);

        Hold("Jump");
        Engine.Step(15);
        Assert.True(player.transform.position.y > walked.y + 1f);
        Hold("Jump", false);
        Engine.Step(60);
        Assert.True(player.Grounded);
        // Landing returns the player to y 14, where he started, within 0.05.
        Assert.InRange(player.transform.position.y, 13.95f, 14.05f);
        // Jump and Land each play exactly once, in that order.
        Assert.Equal(new[] { "Jump", "Land" }, AudioSource.Played.FindAll(s => s == "Jump" || s == "Land"));
        var landed = player.transform.position.x;
        Engine.Step(20);
        Assert.True(player.transform.position.x > landed + 1f);

        Input.SetAxis("Horizontal", -1);
        Engine.Step(2);
        // Turning left mirrors the Sprite child with a negative x scale.
        Assert.True(player.transform.Find("Sprite").localScale.x < 0f);
    }

    [Fact]
    public void WallSensorStopsMotionAndRunRaisesTheSpeedLimit()
    {
        var player = PlayerOnGround();
        // A block at x 8, 1 wide, has its left face at 7.5, so the player stops between 6.5 and
        // 7.5.
        Engine.Build(() => Scenes.Ground(new Vector3(8, 14.5f, 0), new Vector2(1, 2)));
        Input.SetAxis("Horizontal", 1);
        Engine.Step(100);
        Assert.InRange(player.transform.position.x, 6.5f, 7.5f);

        player.transform.position = new Vector3(10, 14, 0);
        Hold("Run");
        Engine.Step(50);
        // Fifty steps of 0.02 at 6 units per second would cover 6, so passing x 16 shows that
        // running exceeds that speed.
        Assert.True(player.transform.position.x > 10f + 50 * 0.02f * 6f);
    }
}
