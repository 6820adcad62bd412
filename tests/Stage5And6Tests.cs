using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Stages 5 and 6 played from their start through the scene that example/ builds.</summary>
public class Stage5And6Tests : Play
{
    const float Ground5 = -2.1f;

    /// <summary>The active spawned copies of a prefab.</summary>
    static GameObject[] Live(GameObject prefab) =>
        Engine.Objects.Where(o => o.activeInHierarchy && o.name == prefab.name + "(Clone)").ToArray();

    /// <summary>Taps fire n times, 0.3 s apart, so the third shot's lock has passed; with a key
    /// held on the shot's frame (up then right aims up-forward).</summary>
    void Fire(int n, string key = null)
    {
        for (int i = 0; i < n; i++)
            if (key == null) Do("tap z", "wait 0.3");
            else Do("press " + key, "tap z", "release " + key, "wait 0.3");
    }

    static float X(GameObject go) => go.transform.position.x;

    /// <summary>Jumps over the copy of the prefab coming from the right, once it is 1.2 away.</summary>
    void Dodge(GameObject prefab)
    {
        for (int i = 0; i < 300 && !Live(prefab).Any(b => X(b) - Player.transform.position.x < 1.2f); i++) Do("wait 0.016");
        Do("tap x", "wait 0.8");
    }

    /// <summary>Stage 5 from its start to the tank's spawn, which it returns.</summary>
    GameObject ToTank()
    {
        Enter(5);
        // Two hits, the cannon's shot to the left, the killing hit, a jump over the shot.
        Do("press right", "wait 7", "release right");
        Fire(2);
        Do("wait 1.4");
        var shot = Live(Controller.BuletDo).Single();
        Assert.True(shot.GetComponent<BulletMove>().Direct.x < 0 && X(shot) < 19.5f);
        Fire(1);
        Dodge(Controller.BuletDo);
        Assert.False(Engine.Objects.First(o => o.name == "enemyPhaoSt5").activeSelf);
        Assert.Equal((100, 3), (Controller.Score, Controller.Mang));

        // The camera's checkin meets SpwanTank: the camera stops and the tank drives in.
        Do("press right", "wait 7.2", "release right");
        return Live(Controller.TankSt5).Single();
    }

    /// <summary>Stage 5 from its start to its boss; the player still holds right.</summary>
    GameObject ToBoss5()
    {
        var tank = ToTank();
        float camera = Scene.Camera.transform.position.x;
        Assert.True(Controller.CameraPause);
        Do("press left", "wait 2.5", "release left", "tap right", "wait 5.5");
        Assert.Equal(camera - 1, X(tank), 2);
        Assert.Equal(camera, Scene.Camera.transform.position.x);
        Assert.Contains(Live(Controller.BuletDo), b => b.transform.eulerAngles.z == 210);
        Fire(4);
        Do("wait 0.2");
        Assert.False(tank.activeSelf || Controller.CameraPause);

        // The bomb thrower, 5 ahead: a bomb every 2 s, jumped over.
        Do("press right", "wait 12.6", "release right", "wait 1.9");
        var bomb = Live(Controller.BoomSt5).Single();
        Assert.Equal(1, bomb.GetComponent<Rigidbody2D>().velocity.x);
        Do("press right", "wait 3");
        Assert.Equal(3, Controller.Mang);

        // inboss5: the camera pans to its end, and 2 s later the boss comes.
        for (int i = 0; i < 250 && Live(Controller.BossState5).Length == 0; i++) Do("wait 0.1");
        var boss = Live(Controller.BossState5).Single();
        Assert.Equal(new Vector3(138.58f, 2.19f), boss.transform.position);
        Assert.Equal(139.5f, Scene.Camera.transform.position.x);
        return boss;
    }

    [Fact]
    public void Stage5SnowField()
    {
        var boss = ToBoss5();
        // Up-forward from the left, out of reach of the shots that turn down at 134.58.
        Do("release right", "press left", "wait 0.3", "release left", "press up");
        Fire(9, "right");
        Do("release up", "wait 1");
        var shots = Live(Controller.Bulet_BossSt5);
        // Shots go 4 to a side and turn down there.
        Assert.Contains(134.58, shots.Select(b => System.Math.Round(X(b), 2)));
        Assert.Contains(142.58, shots.Select(b => System.Math.Round(X(b), 2)));
        // The shots coming back along the snow from the right are shot down.
        Fire(10);
        Assert.DoesNotContain(shots, b => b.activeSelf);
        // 100 each for the cannon, the tank and five shots.
        Assert.Equal((700, 3), (Controller.Score, Controller.Mang));
        Do("wait 2.2");
        Assert.Equal(Vector3.zero, boss.transform.localScale);
        Do("wait 2.7");
        Assert.Equal(new Vector3(141.08f, 2.19f), boss.transform.position);
        Do("press right", "wait 0.7", "release right", "press up");
        Fire(4, "right");
        Assert.False(boss.activeSelf || Controller.CuaState5.activeSelf);
        // The gate is gone: the player drops into the pit onto nextmap.
        Do("release up", "press right", "wait 5", "release right");
        Assert.Equal("STAGE 6 ENEGY ZONE", Controller.TxtNameState.text);
        Assert.True(Controller.PanelWin.activeSelf);
    }

    [Fact]
    public void Stage5TankShotOnItsWayInStaysWhereItFell()
    {
        var tank = ToTank();
        Do("wait 1");
        Fire(4);
        Do("wait 0.5");
        Assert.False(tank.activeSelf || Controller.CameraPause);
        var fell = tank.transform.position;
        Do("wait 6");
        Assert.Equal(fell, tank.transform.position);
    }

    [Fact]
    public void Stage5GoesOnWhenThePlayerIsKilledOnTheClosedGate()
    {
        ToBoss5();
        // On over the gate, where the boss's shots come down.
        for (int i = 0; i < 100 && Controller.Mang == 3; i++) Do("wait 0.1");
        Do("release right", "wait 2.9");
        // The gate holds the dead player, and he comes back by the camera.
        Assert.Equal(2, Controller.Mang);
        Assert.True(Player.transform.position.x > 141.5f);
        Assert.Equal(Ground5, Player.transform.position.y, 2);
        Do("wait 2");
        Assert.False(Controller.PanelWin.activeSelf);
        Assert.True(Player.transform.position.x < 141.5f);
        Assert.Equal(Ground5, Player.transform.position.y, 2);
    }

    [Fact]
    public void Stage6EnergyZone()
    {
        Enter(6);
        var flame = Engine.Objects.First(o => o.name == "luaphun").GetComponent<Animator>();
        var spikes = Engine.Objects.First(o => o.name == "DinhbaControll").GetComponent<Animator>();
        Do("press right", "wait 5.5");
        Assert.Equal("luamap6stop", flame.CurrentState);
        Do("wait 1");
        Assert.Equal("luamap6", flame.CurrentState);
        Do("wait 3");
        Assert.Equal(("luamap6stop", "Idle"), (flame.CurrentState, spikes.CurrentState));
        Do("wait 0.5");
        Assert.Equal("Attack", spikes.CurrentState);
        Do("wait 2.8", "release right");
        // The eye, in view at last, fires at the player; four hits, and a jump over its shot.
        Fire(4);
        var shot = Live(Controller.Bullet).Single();
        var eye = Engine.Objects.First(o => o.name == "MatthanBanDan");
        Vector3 to = Player.transform.position - eye.transform.position, along = shot.GetComponent<BulletMove>().Direct;
        Assert.Equal(to.y / to.x, along.y / along.x, 3);
        Dodge(Controller.Bullet);
        Assert.Equal((100, 3, false), (Controller.Score, Controller.Mang, eye.activeSelf));
        // inboss6 pans the camera; from 7 away the boss runs left 5 s, turns and throws twice.
        var boss = Engine.Objects.First(o => o.name == "BossState6Controll");
        Do("press right", "wait 17.5", "release right", "press left", "wait 0.5", "release left", "tap right");
        Assert.Equal(86, Scene.Camera.transform.position.x, 1);
        Do("wait 5.3");
        var throws = Live(((BossState6Controll)boss.GetComponent<IEnemyBasic>()).DanBoss6);
        Assert.Equal(80.97f, X(boss), 2);
        Assert.Equal(-1, boss.transform.localScale.x);
        Assert.Equal(new[] { 5f, 5f }, throws.Select(t => t.GetComponent<Rigidbody2D>().velocity.x));
        // It runs back right: ten hits in the back, and CuaMap6 flattens under the exit.
        Do("wait 0.8");
        Fire(10);
        Do("wait 0.6");
        Assert.False(boss.activeSelf);
        Assert.Equal(0, Controller.CuaMap6.transform.localScale.y);
        Do("press right", "wait 6", "release right");
        Assert.Equal("STAGE 7 ...", Controller.TxtNameState.text);
        // Entered again, the stage has its gate back at full size.
        Enter(6);
        Assert.Equal(Vector3.one, Controller.CuaMap6.transform.localScale);
        Assert.True(boss.activeInHierarchy);
    }
}