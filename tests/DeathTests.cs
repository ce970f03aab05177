/*
 * Covers the three ways a level ends. Falling under y 12 plays Death; game over follows with
 * LevelExit and the sheet sliding past x 20. Level 1 then reloads with a fresh player at x 4.
 * Spikes play Hurt at once and Death 45 to 55 steps later. The restart key sets game over at once
 * and reloads without Death.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DeathTests : World
{
    [Fact]
    public void FallingBelowTwelvePlaysDeathThenTheSameLevelLoadsAgain()
    {
        var player = Level();
        var sheet = Get<MobiusScript>("Mobius");
        // Removing the ground lets the player fall off the level.
        Object.Destroy(GameObject.Find("Ground"));
        Engine.Step(20);
        Assert.True(player.transform.position.y <= 12f);
        Assert.Contains("Death", AudioSource.Played);
        // Death sounds before game over is set; game over follows within the next 30 steps.
        Assert.False(sheet.GameOver);
        Engine.Step(30);
        Assert.True(sheet.GameOver);
        Assert.Contains("LevelExit", AudioSource.Played);
        Assert.True(sheet.transform.position.x > 20f);
        Engine.Step(60);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The old player object was destroyed by the reload.
        Assert.False(player);
        Assert.Equal(4f, GameObject.FindGameObjectWithTag("Player").transform.position.x);
    }

    [Fact]
    public void SpikesHurtAtOnceAndKillASecondLater()
    {
        var player = Level();
        // The spikes box is placed on the player, so contact is immediate.
        Engine.Build(() => Scenes.Box(new GameObject("Spikes") { tag = "Spikes" }, new Vector2(1, 1), true).transform.position = player.transform.position);
        Engine.Step(2);
        Assert.Equal(new[] { "Start", "Hurt" }, AudioSource.Played);
        Engine.Step(45);
        Assert.DoesNotContain("Death", AudioSource.Played);
        Engine.Step(10);
        Assert.Contains("Death", AudioSource.Played);
    }

    [Fact]
    public void RestartKeyReloadsAtOnceWithoutADeath()
    {
        var player = Level();
        Hold("R");
        Engine.Step(2);
        Assert.True(Get<MobiusScript>("Mobius").GameOver);
        Engine.Step(80);
        Assert.False(player);
        Assert.DoesNotContain("Death", AudioSource.Played);
        // Start plays once per load, so two means the level really loaded again.
        Assert.Equal(2, AudioSource.Played.FindAll(s => s == "Start").Count);
    }
}
