/*
 * Tests ScreenWrap on the level-1 player and ScreenWrap3D on a built crate. Leaving one side of
 * the 40-unit level moves an object to the other side. A left and a right copy, placed 40 units
 * either way, appear while the object is near an edge. With DoWrap off, the crate stays put while
 * its copies still follow, and DestroyMe removes the copies. In both tests, a copy made from the
 * object itself carries the wrap script, but disabled.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WrapTests : World
{
    [Fact]
    public void CrossingAnEdgeWrapsByALevelWidthAndTheCopiesShowNearEdges()
    {
        var player = Level();
        Engine.Step();
        var copies = new[] { "_copyLeft", "_copyRight" }.Select(f => Private<SpriteRenderer>(player.GetComponent<ScreenWrap>(), f).gameObject).ToArray();
        Assert.Equal(2, copies.Length);
        // The copies stay hidden while the player is away from the edges.
        Assert.All(copies, c => Assert.False(c.activeSelf));

        player.transform.position = new Vector3(41, 14, 0);
        Engine.Step();
        // x 41 is one past the 40-wide level, so it wraps to about 1.
        Assert.InRange(player.transform.position.x, 1f, 1.2f);
        Assert.All(copies, c => Assert.True(c.activeSelf));
        Engine.Step();
        // Rounding and sorting compare the copies in either order: 1 minus 40 and 1 plus 40.
        Assert.Equal(new[] { -39f, 41f }, copies.Select(c => Mathf.Round(c.transform.position.x)).OrderBy(x => x));

        player.transform.position = new Vector3(-1, 14, 0);
        Engine.Step();
        // x -1 wraps to about 39; the small range allows for motion during the step.
        Assert.InRange(player.transform.position.x, 38.8f, 39f);

        player.transform.position = new Vector3(50, 25, 0);
        Engine.Step();
        Assert.Equal(50f, player.transform.position.x, 0);
        player.transform.position = new Vector3(81, 25, 0);
        Engine.Step();
        Assert.Equal(-39f, player.transform.position.x, 0);

        ScreenWrap self = null;
        Engine.Build(() =>
        {
            var go = new GameObject("Cloud");
            go.AddComponent<SpriteRenderer>();
            self = go.AddComponent<ScreenWrap>();
            self._spriteToCopy = go;
        });
        Engine.Step();
        Assert.True(self.enabled);
        // A self-copying object's copy keeps a ScreenWrap but disabled, while the original stays
        // enabled.
        Assert.False(Private<SpriteRenderer>(self, "_copyLeft").GetComponent<ScreenWrap>().enabled);
    }

    [Fact]
    public void Wrap3DWithoutDoWrapKeepsItsPositionAndDestroyMeRemovesTheCopies()
    {
        Level();
        ScreenWrap3D wrap = null;
        Engine.Build(() =>
        {
            var go = new GameObject("Crate");
            go.transform.position = new Vector3(45, 20, 0);
            wrap = go.AddComponent<ScreenWrap3D>();
            wrap._spriteToCopy = Scenes.Child(go, "Model");
            // With DoWrap off, the crate must stay at x 45 even though that lies outside the
            // level.
            wrap.DoWrap = false;
        });
        Engine.Step(2);
        Assert.Equal(45f, wrap.transform.position.x);
        Assert.False(wrap.InLevel(0));
        var copies = new[] { "_copyModelLeft", "_copyModelRight" }.Select(f => Private<GameObject>(wrap, f)).ToArray();
        // The copies sit 40 units either side of 45, at 5 and 85.
        Assert.Equal(new[] { 5f, 85f }, copies.Select(c => c.transform.position.x).OrderBy(x => x));

        wrap.DestroyMe();
        Engine.Step();
        // Destroyed copies convert to false.
        Assert.All(copies, c => Assert.False(c));

        ScreenWrap3D self = null;
        Engine.Build(() =>
        {
            self = new GameObject("Barrel").AddComponent<ScreenWrap3D>();
            self._spriteToCopy = self.gameObject;
        });
        Engine.Step();
        Assert.False(Private<GameObject>(self, "_copyModelLeft").GetComponent<ScreenWrap3D>().enabled);
    }
}
