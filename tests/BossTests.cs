using UnityEngine;
using Xunit;

public class BossTests : World
{
    private PlatformerScript _player;
    private BossScript _boss;
    private GameObject _hitBoxPrefab;

    /// <summary>The example's level with the boss, its scroll, its key at x 6 and the ending cube at x 16.</summary>
    private void BossLevel()
    {
        _player = Level();
        Engine.Build(() =>
        {
            var sheet = Get<MobiusScript>("Mobius");
            Engine.Set(sheet, "_boss", true);
            Quad(sheet.transform.GetChild(0).gameObject, Get<Camera>("Mobius Cam"));
            var go = new GameObject("Boss");
            go.transform.position = new Vector3(0, 3, 2);
            _boss = go.AddComponent<BossScript>();
            var eye = Scenes.Child(go, "Eye");
            var lids = Scenes.Child(eye, "LidParent");
            Scenes.Child(lids, "Lid");
            Scenes.Child(lids, "Lid");
            Scenes.Child(eye, "EyeParent");
            go.AddComponent<LineRenderer>();
            Scenes.Sounds(go, "Charge", "LaserHit", "Laser", "EndLaser", "EndFade");
            _hitBoxPrefab = Engine.Prefab(new GameObject("Hit Box") { tag = "LaserHitBox" });
            _hitBoxPrefab.AddComponent<LaserHitBoxScript>();
            _hitBoxPrefab.AddComponent<ParticleSystem>();
            Scenes.Box(_hitBoxPrefab, new Vector2(3, 4), true).enabled = false;
            var music = Scenes.Child(go, "Music").AddComponent<AudioSource>();
            foreach (var (field, value) in new (string, object)[] { ("_lasersEnabled", true), ("_laserFrequency", 1f), ("_laserWaitTime", 0.5f),
                         ("_stopTimeBeforeLaser", 0.5f), ("_maxPlayerDistance", 10f), ("_laserHitBoxPrefab", _hitBoxPrefab), ("_bossMusic", music) })
                Engine.Set(_boss, field, value);

            var scroll = new GameObject("Scroll").AddComponent<BossLevelScrollScript>();
            Engine.Set(scroll, "_scrollSpeed", 5f);
            Engine.Set(scroll, "_scrollAcceleration", 5f);
            Engine.Set(scroll, "_maxX", 3f);
            var key = Item(6).gameObject;
            Engine.Set(key.AddComponent<BossKeyScript>(), "_boss", _boss);
            Engine.Set(key.GetComponent<BossKeyScript>(), "_scroll", scroll);

            var ending = new GameObject("Ending");
            ending.transform.position = new Vector3(16, 14, 0);
            Scenes.Box(ending, new Vector2(1, 1), true);
            Scenes.Child(ending, "Cube");
            Engine.Set(ending.AddComponent<EndingScript>(), "_boss", _boss);
        });
    }

    [Fact]
    public void KeyWakesTheEyeWhichChargesFiresAndKillsThePlayer()
    {
        BossLevel();
        var lid = GameObject.Find("Lid").transform;
        var shake = Get<ScreenShakeScript>("Main Camera");
        Engine.Step(2);
        var asleep = lid.localRotation;
        Input.SetAxis("Horizontal", 1);
        Engine.Step(25);
        Input.SetAxis("Horizontal", 0);
        Assert.Contains("Grab", AudioSource.Played);
        Engine.Step(5);
        Assert.True(Quaternion.Angle(asleep, lid.localRotation) > 1f);
        Assert.True(Private<float>(shake, "_shake") > 0f);
        Assert.True(Get<Transform>("Scroll").position.x > 0f);
        Assert.True(Private<AudioSource>(Get<MobiusScript>("Mobius"), "_move").volume > 0f);
        var eye = GameObject.Find("EyeParent").transform;
        Assert.True(Quaternion.Angle(Quaternion.identity, eye.rotation) > 1f);

        Engine.Step(20);
        Assert.Contains("Charge", AudioSource.Played);
        var hitBox = GameObject.FindGameObjectWithTag("LaserHitBox");
        Assert.Equal(15f, hitBox.transform.position.y);
        Assert.InRange(hitBox.transform.position.x, _player.transform.position.x, _player.transform.position.x + 1);
        Assert.True(GameObject.Find("Eye").transform.localScale.x > 1f);
        Engine.Step(30);
        Assert.Equal(30, hitBox.GetComponent<ParticleSystem>().particleCount);
        Assert.Contains("LaserHit", AudioSource.Played);
        Assert.Contains("Laser", AudioSource.Played);
        Engine.Step(10);
        Assert.Contains("Death", AudioSource.Played);
        Assert.Equal(3f, Get<Transform>("Scroll").position.x);
    }

    [Fact]
    public void EndingCubeKillsTheBossAndRemovesAPendingHitBox()
    {
        BossLevel();
        Engine.Step(2);
        var camera = Get<Camera>("Main Camera");
        var hitBox = Object.Instantiate(_hitBoxPrefab);
        hitBox.GetComponent<LaserHitBoxScript>().Delay = 10f;
        _player.transform.position = new Vector3(16, 14, 0);
        Engine.Step(10);
        Assert.Contains("EndLaser", AudioSource.Played);
        Assert.False(hitBox);
        Assert.InRange(camera.orthographicSize, 5f, 5.1f);
        Assert.Equal(-15f, camera.transform.position.z, 1);
        var laser = _boss.GetComponent<LineRenderer>();
        Assert.True(laser.enabled);
        var colour = laser.startColor;
        Engine.Step(3);
        Assert.NotEqual(colour, laser.startColor);
        Engine.Step(75);
        Assert.Contains("EndFade", AudioSource.Played);
        Assert.False(laser.enabled);
        Assert.True(_boss.transform.localScale.x < 0.1f);
        Assert.False(GameObject.Find("Music"));
        Engine.Step(50);
        Assert.InRange(camera.orthographicSize, 7.9f, 8f);
    }
}
