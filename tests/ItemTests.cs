/*
 * Tests PickupAbleItemScript items built by World.Item on level 1. A carried item activates its
 * listed objects, plays Grab once, bounces, and trails behind the player, even when he wraps past
 * the right edge. A Key-tagged item is spent on a LockedWallScript: its two LockScript children
 * play Remove, then the key, its wrap copy, the wall and the locks are destroyed. The player can
 * then walk through to the next item.
 */
using UnityEngine;
using Xunit;

public class ItemTests : World
{
    [Fact]
    public void PlayerGrabsAnItemThatFollowsHimAcrossTheEdge()
    {
        var player = Level();
        PickupAbleItemScript item = null, second = null;
        var shown = new GameObject("Shown");
        Engine.Build(() =>
        {
            shown.SetActive(false);
            item = Item(6, "Untagged", shown);
            // The second item lies further along the path, to show that a carrying player passes
            // it by.
            second = Item(12);
        });
        Input.SetAxis("Horizontal", 1);
        Engine.Step(40);
        Assert.True(player.HasItem && item.PickedUp && shown.activeSelf);
        Assert.Contains("Grab", AudioSource.Played);
        Engine.Step(70);
        // The player already carries an item, so the second stays unfollowed and Grab sounds only
        // once.
        Assert.Null(second.ObjectToFollow);
        Assert.Single(AudioSource.Played.FindAll(s => s == "Grab"));
        Assert.Contains("Bounce", AudioSource.Played);
        // The carried item stays behind the player, between x 8 and the player's x.
        Assert.InRange(item.transform.position.x, 8f, player.transform.position.x);

        // The player is put near the right edge with the item just behind him, so the next steps
        // carry both across the wrap.
        player.transform.position = new Vector3(38, 14, 0);
        item.transform.position = new Vector3(37, 14.6f, 0);
        Engine.Step(30);
        Assert.InRange(player.transform.position.x, 0f, 5f);
        // After the player wraps to between 0 and 5, the item is still behind him, so its x may be
        // below 0.
        Assert.InRange(item.transform.position.x, -3f, player.transform.position.x);
    }

    [Fact]
    public void KeyOpensTheLocksOneByOneThenKeyAndWallAreGone()
    {
        var player = Level();
        PickupAbleItemScript key = null, next = null;
        LockedWallScript wall = null;
        Engine.Build(() =>
        {
            key = Item(6, "Key");
            next = Item(15);
            var go = new GameObject("Wall");
            go.transform.position = new Vector3(12, 14.5f, 0);
            Scenes.Box(go, new Vector2(2, 3), true);
            // The wall at x 12 is 2 wide, so its left face is at 11, and the player stops between
            // 10.5 and 11.5.
            wall = Engine.Set(go.AddComponent<LockedWallScript>(), "_speed", 5);
            for (var i = 0; i < 2; i++)
            {
                var lockObject = Scenes.Child(go, "Lock", new Vector3(0, i - 0.5f, 0));
                lockObject.tag = "2D Environment";
                Scenes.Box(lockObject, new Vector2(0.5f, 1));
                Scenes.Sounds(lockObject, "Remove");
                lockObject.AddComponent<LockScript>();
            }
        });
        var locks = wall.GetComponentsInChildren<LockScript>();
        var lockBox = locks[0].GetComponent<Collider2D>();
        // The key's left copy is read now, while the key still exists, so a later check can show
        // it is destroyed along with the key.
        var copy = Private<GameObject>(key.GetComponent<ScreenWrap3D>(), "_copyModelLeft");
        Input.SetAxis("Horizontal", 1);
        Engine.Step(75);
        Assert.InRange(player.transform.position.x, 10.5f, 11.5f);
        // At the wall the key is used up: the player no longer holds it and the key's script is
        // disabled.
        Assert.False(player.HasItem || key.enabled);
        Engine.Step(30);
        Assert.Equal(2, AudioSource.Played.FindAll(s => s == "Remove").Count);
        // Both Remove sounds have played and the first lock no longer collides.
        Assert.False(lockBox.enabled);
        Engine.Step(30);
        // Destroyed objects convert to false, so all four must be gone.
        Assert.False(key || copy || wall || locks[1]);
        Engine.Step(60);
        Assert.True(player.transform.position.x > 14f);
        // With the wall gone, the player walks on and picks up the next item.
        Assert.Equal(player.transform, next.ObjectToFollow);
    }
}
