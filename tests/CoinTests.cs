/*
 * Drives two coin scripts through whole play-throughs. The timed set hangs three coins under a
 * TimedCoinsScript and hides the last two. The test checks that the hidden coins appear once the
 * first is taken, and that the set resets with tick and stop sounds when its time runs out. It
 * also checks that the set destroys itself once all three are taken. The dispenser test sets a
 * CoinDispenserScript's private fields, clicks, and checks the coins it launches over the
 * following steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoinTests : World
{
    [Fact]
    public void TimedCoinsShowAfterTheFirstRunOutAndComeBackThenGoWhenAllAreTaken()
    {
        var player = Level();
        TimedCoinsScript set = null;
        var starts = new[] { new Vector3(6, 14, 0), new Vector3(20, 18, 0), new Vector3(22, 18, 0) };
        Engine.Build(() =>
        {
            set = new GameObject("Timed").AddComponent<TimedCoinsScript>();
            Scenes.Sounds(set.gameObject, "Success", "Stop", "Tick1", "Tick2");
            // A _coinsTime of 2 is the run-out window; the 100 steps below are expected to outlast
            // it.
            Engine.Set(set, "_coinsTime", 2f);
            Engine.Set(set, "_coinPrefab", Engine.Prefab(Scenes.Coin(Vector3.zero)));
            foreach (var start in starts) Scenes.Coin(start).transform.SetParent(set.transform);
            // Only the first coin starts active; the other two must be revealed by taking it.
            set.transform.GetChild(1).gameObject.SetActive(false);
            set.transform.GetChild(2).gameObject.SetActive(false);
        });
        var label = GameObject.Find("Text").GetComponent<Text>();
        Engine.Step(2);
        // Five is the level's own two coins plus this set's three.
        Assert.Equal("0/5", label.text);
        Assert.Equal(Color.blue, set.GetComponentsInChildren<MeshRenderer>()[0].materials[0].color);
        // Holding right for 30 steps walks the player from x 4 onto the first coin at x 6.
        Input.SetAxis("Horizontal", 1);
        Engine.Step(30);
        Input.SetAxis("Horizontal", 0);
        Engine.Step(20);
        Assert.Equal("1/5", label.text);
        // Taking the first coin reveals the rest of the set.
        Assert.All(set.transform.Cast<Transform>(), c => Assert.True(c.gameObject.activeSelf));

        // With two coins left untaken the timer runs out: it ticks, plays Stop, takes back the
        // counted coin and restores the starting layout checked below.
        Engine.Step(100);
        Assert.Contains("Tick1", AudioSource.Played);
        Assert.Contains("Tick2", AudioSource.Played);
        Assert.Contains("Stop", AudioSource.Played);
        Assert.Equal("0/5", label.text);
        Assert.Equal(3, set.transform.childCount);
        // Cast<Transform> enumerates the direct children in order, so positions and active flags
        // are compared coin by coin against the build.
        Assert.Equal(starts, set.transform.Cast<Transform>().Select(c => c.position));
        Assert.Equal(new[] { true, false, false }, set.transform.Cast<Transform>().Select(c => c.gameObject.activeSelf));

        // Moving the player onto each coin in turn takes all three inside the window.
        foreach (var start in starts)
        {
            player.transform.position = start;
            Engine.Step(15);
        }

        Assert.Equal("3/5", label.text);
        Assert.Contains("Success", AudioSource.Played);
        Engine.Step(55);
        // A destroyed UnityEngine.Object converts to false, so this checks that the whole set
        // removed itself after Success.
        Assert.False(set);
    }

    [Fact]
    public void DispenserShootsCoinsUpAfterAClick()
    {
        Engine.Build(() =>
        {
            new GameObject("FixedTime").AddComponent<FixedTime>();
            var prefab = Engine.Prefab(Scenes.Coin(Vector3.zero));
            prefab.AddComponent<Rigidbody2D>();
            var dispenser = new GameObject("Dispenser").AddComponent<CoinDispenserScript>();
            dispenser.transform.position = new Vector3(3, 2, 0);
            Engine.Set(dispenser, "_coinPrefab", prefab);
            Engine.Set(dispenser, "_rate", 5);
            Engine.Set(dispenser, "_ratePerFrame", 2);
            Engine.Set(dispenser, "_amount", 5);
            Engine.Set(dispenser, "_force", 10f);
        });
        Engine.Step(10);
        // No coins exist after 10 idle steps; only the click starts dispensing.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Coin"));
        Click();
        Engine.Step(9);
        var coins = GameObject.FindGameObjectsWithTag("Coin").Select(c => c.GetComponent<Rigidbody2D>()).ToArray();
        // Nine steps after the click, four of the five coins are out; the fifth arrives later.
        Assert.Equal(4, coins.Length);
        // Each coin leaves with an upward speed equal to _force, a sideways speed between -5 and
        // 4, and a start above the dispenser's y of 2.
        Assert.All(coins, rb => Assert.Equal(10f, rb.velocity.y));
        Assert.All(coins, rb => Assert.InRange(rb.velocity.x, -5f, 4f));
        Assert.All(coins, rb => Assert.True(rb.transform.position.y > 2f));
        Engine.Step(20);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Coin").Length);
    }
}
