using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: 0 the menu, 1 and 2 the levels, 3 the credits, built in code.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register(0, Menu);
        SceneManager.Register(1, Level);
        SceneManager.Register(2, Level);
        SceneManager.Register(3, Credits);
    }

    public static void Menu()
    {
        var button = new GameObject("Continue");
        button.SetActive(false);
        Engine.Set(new GameObject("Menu").AddComponent<MenuScript>(), "_continueButton", button);
    }

    public static void Credits()
    {
        var song = new GameObject("Song");
        var thanks = new GameObject("Thank You");
        song.SetActive(false);
        thanks.SetActive(false);
        var credits = new GameObject("Credits", typeof(RectTransform)).AddComponent<CreditsScript>();
        Engine.Set(credits, "_waitTimer", 1f);
        Engine.Set(credits, "_speed", 3f);
        Engine.Set(credits, "_stopY", -4f);
        Engine.Set(credits, "_creditsSong", song);
        Engine.Set(credits, "_thankYou", thanks);
    }

    /// <summary>A level 40 wide on ground at y 13: the player at x 4, coins at 10 and 16, the door at 24.</summary>
    public static void Level()
    {
        new GameObject("FixedTime").AddComponent<FixedTime>();
        var mobius = Sheet();
        var main = MainCamera();
        MobiusCam(mobius, main);
        var wrap = Player(new Vector3(4, 14, 0)).gameObject.AddComponent<ScreenWrap>();
        wrap._spriteToCopy = wrap.transform.Find("Sprite").gameObject;
        wrap.LevelWidth = 40;
        wrap.LevelCenter = new Vector2(20, 15);
        Ground(new Vector3(20, 13, 0), new Vector2(40, 1));
        Coin(new Vector3(10, 14, 0));
        Coin(new Vector3(16, 14, 0));
        CoinLabel();
        Door(new Vector3(24, 14, 0));
    }

    public static SoundManager Sounds(GameObject go, params string[] names)
    {
        var clips = names.Select(n => new AudioClip(n, n == "Death" ? 0.5f : 0.2f)).ToArray();
        return Engine.Set(go.AddComponent<SoundManager>(), "_clips", clips);
    }

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition = default)
    {
        var child = new GameObject(name, parent.transform is RectTransform ? new[] { typeof(RectTransform) } : new System.Type[0]);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>A solid box, or a trigger for what the scripts meet through OnTriggerEnter2D.</summary>
    public static BoxCollider2D Box(GameObject go, Vector2 size, bool isTrigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    public static MobiusScript Sheet()
    {
        var sheet = new GameObject("Mobius") { tag = "Mobius" };
        var mobius = sheet.AddComponent<MobiusScript>();
        Engine.Set(mobius, "_acceleration", 40f);
        Engine.Set(mobius, "_maxSpeed", 3f);
        Engine.Set(mobius, "_drag", 0.05f);
        Engine.Set(mobius, "_ambient", sheet.AddComponent<AudioSource>());
        Engine.Set(mobius, "_move", sheet.AddComponent<AudioSource>());
        Sounds(sheet, "LevelExit");
        Child(sheet, "Paper").AddComponent<SkinnedMeshRenderer>();
        return mobius;
    }

    public static CameraScript MainCamera()
    {
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.transform.position = new Vector3(20, 15, -10);
        go.AddComponent<Camera>();
        // A wide view of the sheet and a closer one; the cameras only mark the places.
        var waypoints = new[] { new GameObject("Wide").AddComponent<Camera>(), new GameObject("Close").AddComponent<Camera>() };
        waypoints[0].transform.position = go.transform.position;
        waypoints[0].orthographicSize = 8;
        waypoints[1].transform.position = new Vector3(10, 14, -10);
        waypoints[1].orthographicSize = 4;
        foreach (var waypoint in waypoints) waypoint.enabled = false;
        var shake = go.AddComponent<ScreenShakeScript>();
        Engine.Set(shake, "_slowdownSpeed", 2f);
        return Engine.Set(go.AddComponent<CameraScript>(), "_waypoints", waypoints);
    }

    public static ScaleScript MobiusCam(MobiusScript sheet, CameraScript main)
    {
        var go = new GameObject("Mobius Cam");
        go.transform.position = new Vector3(20, 15, -10);
        go.AddComponent<Camera>().targetTexture = new RenderTexture(256, 128, 24);
        Sounds(go, "Fold", "Shrink", "Grow");
        var scale = go.AddComponent<ScaleScript>();
        Engine.Set(scale, "_lerpSpeed", 0.2f);
        Engine.Set(scale, "_textureRange", new Vector3(512, 256, 256));
        Engine.Set(scale, "_levelWidthRange", new Vector3(40, 20, 40));
        Engine.Set(scale, "_ability", ScaleScript.MobiusState.Shrinked);
        Engine.Set(scale, "_morph", sheet.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>());
        return Engine.Set(scale, "_camScript", main);
    }

    public static PlatformerScript Player(Vector3 position)
    {
        var go = new GameObject("Player") { tag = "Player" };
        go.transform.position = position;
        var player = go.AddComponent<PlatformerScript>();
        Engine.Set(player, "_acceleration", 1f);
        Engine.Set(player, "_airAcceleration", 0.3f);
        Engine.Set(player, "_maxSpeed", new Vector2(5, 15));
        Engine.Set(player, "_drag", 0.1f);
        Engine.Set(player, "_jumpHeight", 8f);
        Engine.Set(player, "_grav", 0.5f);
        go.AddComponent<Rigidbody2D>();
        Box(go, new Vector2(0.8f, 1));
        Sounds(go, "Start", "Walk", "Jump", "Land", "Coin", "Hurt", "Death");
        var sprite = Child(go, "Sprite");
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Animator>();
        sprite.AddComponent<Squishy>();
        // The four contact sensors: Left, Right, Bottom and Top, in the order of their enum.
        var sensors = new[] { (new Vector2(-0.45f, 0), new Vector2(0.1f, 0.6f)), (new Vector2(0.45f, 0), new Vector2(0.1f, 0.6f)),
            (new Vector2(0, -0.5f), new Vector2(0.6f, 0.2f)), (new Vector2(0, 0.5f), new Vector2(0.6f, 0.2f)) };
        for (var i = 0; i < sensors.Length; i++)
        {
            var sensor = Child(go, "Sensor" + i, sensors[i].Item1);
            Engine.Set(sensor.AddComponent<GroundColliderScript>(), "_type", i);
            Box(sensor, sensors[i].Item2, true);
        }

        return player;
    }

    public static GameObject Ground(Vector3 position, Vector2 size)
    {
        var go = new GameObject("Ground") { tag = "2D Environment" };
        go.transform.position = position;
        Box(go, size);
        return go;
    }

    public static GameObject Coin(Vector3 position)
    {
        var go = new GameObject("Coin") { tag = "Coin" };
        go.transform.position = position;
        go.AddComponent<CoinScript>();
        Box(go, new Vector2(0.6f, 0.6f), true);
        Child(go, "Model").AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material() };
        return go;
    }

    public static CoinUIScript CoinLabel()
    {
        var go = new GameObject("Coin UI", typeof(RectTransform)) { tag = "CoinUI" };
        go.AddComponent<Squishy>();
        var coin = Child(go, "Coin");
        coin.AddComponent<Image>();
        Child(coin, "Text").AddComponent<Text>();
        return Engine.Set(go.AddComponent<CoinUIScript>(), "_goldCol", new Color(1, 0.8f, 0));
    }

    public static DoorScript Door(Vector3 position)
    {
        var go = new GameObject("Door") { tag = "Door" };
        go.transform.position = position;
        Box(go, new Vector2(1, 2), true);
        go.AddComponent<Squishy>();
        go.AddComponent<Animator>();
        Sounds(go, "Open", "Jingle", "Enter");
        Child(go, "Particles").SetActive(false);
        return go.AddComponent<DoorScript>();
    }
}
