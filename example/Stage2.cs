using System.Collections.Generic;
using UnityEngine;

public partial class Scene
{
    /// <summary>Top of the corridor floor of stages 2 and 4: the player stands here, below the gates
    /// at the far end (y 0.25 to 0.65 for a standing shot, -0.5 to 0 for a crouching one).</summary>
    public const float CorridorFloor = -3;

    /// <summary>The green jumper and runner that both corridors' spawners send.</summary>
    GameObject greenJumper, greenRunner;

    /// <summary>Stage 2's content under State[1] and DataState[1], and the prefabs that only it uses.</summary>
    void BuildStage2()
    {
        var state = Game.State[1].transform;
        Corridor(state.GetChild(0).gameObject);
        Floor(state, "Land");
        var first = Gate(Obj("Nencua1", state), 1, false);
        // The low target sits where shots fired facing left cross the gate's foot.
        var eye = Obj("MatTronDuoi", first.transform, -0.6f, -0.3f);
        Render(eye, 0.6f, 0.4f);
        Box(eye, 0.6f, 0.4f, true);
        var low = eye.AddComponent<MatTronDuoi>();
        low.cuathap = true;
        low.MaxHpEnemy = 2;

        greenJumper = Jumper(Prefab("EnemyM2Xanh"), 0);
        greenRunner = Runner(Prefab("EnemyM2XanhRun"), 0);
        Jumper(Game.EnemyDoMap2Nhay, 1);
        Runner(Game.EnemyDoMap2Run, 1);
        Spawner(Game.DataState[1].transform);

        // Gates 2 to 5: low ones (hit only crouching) alternate with standing ones.
        Gate(Game.Nencua2, 2, true);
        Gate(Game.Nencua3, 3, false);
        Gate(Game.Nencua4, 4, true);
        Gate(Game.Nencua5, 5, false);

        var runner = Game.PlayerEffecrRun;
        Render(runner, 0.8f, 1.4f);
        Animate(runner, Clip("PlayerEffectRun", 0.5f, true), Clip("PlayerEffectJump", 0.5f, false));
        Body(runner, true);

        // The boss room: children 3 and 4, the guns, are hidden when its boss dies.
        var room = Game.BossMap2;
        room.AddComponent<LoadMapControll>();
        Floor(room.transform, "LandBottom");
        Lights<Lightboss>(room.transform, "LightsLeft", -1.2f, -0.4f);
        Lights<Lightboss>(room.transform, "LightsRight", 0.4f, 1.2f);
        foreach (var x in new[] { -2.2f, 2.2f })
        {
            var gun = Obj(x < 0 ? "GunLeft" : "GunRight", room.transform, x, 4.5f);
            Render(gun, 0.6f, 0.6f);
            Box(gun, 0.6f, 0.6f, true);
            Animate(gun, Clip("GunClose", 1, true), Clip("GunOpen", 1.8f, false));
            var g = gun.AddComponent<Gun_BossMap2>();
            g.GunBossClose = "GunClose";
            g.GunBossOpen = "GunOpen";
            g.MaxHpEnemy = 5;
        }

        var boss = Game.BossTronMap2;
        boss.transform.position = new Vector3(0, 2.5f);
        Render(boss, 1.2f, 1.2f);
        Box(boss, 1.2f, 1.2f, true);
        boss.AddComponent<BossMap2Control>().MaxHpEnemy = 8;
        BossShot(Game.BuletBossMap2);

        var walker = Game.HoatCanhMap2;
        Render(walker, 0.8f, 1.4f);
        Animate(walker, Clip("HoatCanhMap2", 0.5f, true), Clip("HoatCanhMap2_2", 0.5f, true));
        var rope = Obj("ThanhDung", walker.transform, 0, 1);
        Render(rope, 0.2f, 3);
        walker.AddComponent<HoatCanhMap2>().ThanhDung = rope;
    }

    /// <summary>A corridor's background: its Background2 clip runs the 8 s transition between gates.</summary>
    static void Corridor(GameObject background)
    {
        background.AddComponent<HoatCanh>();
        Animate(background, Clip("Background2Stand", 1, true), Clip("Background2", 8, false, ("StartAni", 0), ("EndAni", 8)));
    }

    /// <summary>The floor under the whole corridor, ground for the player, the enemies and the items.</summary>
    GameObject Floor(Transform parent, string tag) => Surface(parent, "Floor", tag, -3, 3, CorridorFloor);

    /// <summary>A gate at the corridor's end, centred on x 0, with three pieces that blow up in turn;
    /// a low one is hit only by a crouching shot. Tagged remove so that it goes back to its pool.</summary>
    NenCua Gate(GameObject go, int status, bool low)
    {
        go.tag = "remove";
        Render(go, 2, 0.8f);
        Box(go, 2, low ? 0.5f : 0.4f, true, 0, low ? -0.25f : 0.45f);
        var gate = go.AddComponent<NenCua>();
        gate.status_map = status;
        gate.cuathap = low;
        gate.MaxHpEnemy = 5;
        gate.CuaMap = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            var piece = Obj("Piece" + i, go.transform, -0.65f + 0.65f * i, 0.2f);
            Render(piece, 0.6f, 0.8f);
            gate.CuaMap.Add(piece);
        }
        // What a destroyed gate hid comes back when it shows again.
        go.AddComponent<LoadMapControll>();
        return gate;
    }

    /// <summary>An enemy that hops every second along the floor; its feet are its pivot.</summary>
    GameObject Jumper(GameObject go, int id)
    {
        go.tag = "enemy";
        Render(go, 0.6f, 1.4f);
        Animate(go, Clip("ngoi", 0.5f, true), Clip("nhay", 0.5f, true));
        Body(go, false);
        Box(go, 0.6f, 1.4f, false, 0, 0.7f);
        var enemy = go.AddComponent<enemyM2xanh>();
        enemy.ID = id;
        enemy.Boxdung = Obj("Boxdung", go.transform).transform;
        return go;
    }

    /// <summary>An enemy that runs along the floor toward the corridor's centre.</summary>
    static GameObject Runner(GameObject go, int id)
    {
        go.tag = "enemy";
        Render(go, 0.6f, 1.4f);
        Animate(go, Clip("run", 0.5f, true));
        Box(go, 0.6f, 1.4f, true, 0, 0.7f);
        var enemy = go.AddComponent<enemyM2XanhRun>();
        enemy.ID = id;
        enemy.speed = 1.5f;
        return go;
    }

    /// <summary>The wave spawner at the corridor's right side, on the floor.</summary>
    void Spawner(Transform dataState)
    {
        var spawner = Obj("SpawnEnemyMap2", dataState, 1.1f, CorridorFloor).AddComponent<ISpawnEnemyMap2>();
        spawner.EnemyPrefab = greenJumper;
        spawner.EnemyPrefab2 = greenRunner;
    }

    /// <summary>A holder of boss lights above the room's floor; it brings them back when shown again.</summary>
    void Lights<T>(Transform room, string name, params float[] xs) where T : IEnemyBasic
    {
        var holder = Obj(name, room);
        holder.AddComponent<LoadMapControll>();
        foreach (var x in xs)
        {
            var light = Obj("Light", holder.transform, x, 2.5f);
            Render(light, 0.6f, 0.6f);
            Box(light, 0.6f, 0.6f, true);
            light.AddComponent<T>().MaxHpEnemy = 3;
        }
    }

    /// <summary>A boss's shot at the player, which the player can shoot down.</summary>
    static void BossShot(GameObject shot)
    {
        shot.tag = "enemy";
        Render(shot, 0.3f, 0.3f);
        Box(shot, 0.3f, 0.3f, true);
        shot.AddComponent<BuletBoss2>();
    }
}
