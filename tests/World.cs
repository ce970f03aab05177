using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine world is static: one test at a time, each from an empty world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
    protected World()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        FixedTime.fixedFrameCount = 0;
    }

    /// <summary>The player on ground at y 13 with a FixedTime object, as the example's level has them.</summary>
    protected static PlatformerScript PlayerOnGround()
    {
        PlatformerScript player = null;
        Engine.Build(() =>
        {
            new GameObject("FixedTime").AddComponent<FixedTime>();
            player = Scenes.Player(new Vector3(4, 14, 0));
            Scenes.Ground(new Vector3(20, 13, 0), new Vector2(40, 1));
        });
        return player;
    }

    /// <summary>Level 1 of the example, loaded as the menu loads it.</summary>
    protected static PlatformerScript Level()
    {
        Scenes.Register();
        SceneManager.Load(1);
        return Get<PlatformerScript>("Player");
    }

    /// <summary>A carryable item at x on the example's ground, as the scripts look it up.</summary>
    protected static PickupAbleItemScript Item(float x, string tag = "Untagged", params GameObject[] activate)
    {
        var go = new GameObject("Item") { tag = tag };
        go.transform.position = new Vector3(x, 14, 0);
        Scenes.Box(go, new Vector2(0.5f, 0.5f), true);
        Scenes.Sounds(go, "Grab", "Bounce");
        go.AddComponent<ScreenWrap3D>()._spriteToCopy = Scenes.Child(go, "Model");
        var item = go.AddComponent<PickupAbleItemScript>();
        Engine.Set(item, "_frequency", 0.2f);
        Engine.Set(item, "_amplitude", 0.3f);
        return Engine.Set(item, "_objectsToActivate", activate);
    }

    protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    /// <summary>A 4 x 2 quad on go whose UVs span what cam sees, mapped by a WorldToMobiusTranslator.</summary>
    protected static WorldToMobiusTranslator Quad(GameObject go, Camera cam)
    {
        var mesh = go.AddComponent<MeshFilter>().mesh;
        mesh.vertices = new[] { new Vector3(-2, -1, 0), new Vector3(2, -1, 0), new Vector3(2, 1, 0), new Vector3(-2, 1, 0) };
        mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
        mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
        return Engine.Set(go.AddComponent<WorldToMobiusTranslator>(), "_textureCam", cam);
    }

    protected static T Private<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    protected static void Click()
    {
        Hold("Mouse0");
        Engine.Step();
        Hold("Mouse0", false);
    }

    protected static void Hold(string button, bool held = true) => Input.SetHeld(button, held);
}
