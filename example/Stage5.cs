using UnityEngine;

public partial class Scene
{
    /// <summary>Stage 5's ground top; the boss's shots come down to 3.5 below its y 2.19, the
    /// height of the player's forward shot from here.</summary>
    const float Ground5 = -2.1f;

    /// <summary>Stage 5's content under State[4] and DataState[4], and the prefabs that only it uses.</summary>
    void BuildStage5()
    {
        var stage = Game.State[4].transform;
        // The snow field runs from -9 to the exit pit at 141.5, where the gate is its lid.
        Surface(stage, "Ground", "Land", -9, 141.5f, Ground5);

        var cannon = Obj("enemyPhaoSt5", stage, 20, Ground5);
        EnemyBox(cannon.AddComponent<enemyPhaoSt5>(), 2, 1, 1);
        Animate(cannon, Clip("Idle", 1, true), Clip("Ban", 0.3f, false));

        // Touched by the camera's checkin collider when the camera's centre nears x 35.
        var tank = Obj("SpwanTank", stage, 45, Ground5);
        tank.AddComponent<SpwanTank>();
        Box(tank, 1, 2, true, 0, 1);

        Obj("SpawnBoomSt5", stage, 70, Ground5).AddComponent<SpawnBoomSt5>().TimeSpawn = 2;
        Trigger(stage, "inboss5", 128);
        // From here every path of the boss's shots ends out of view.
        CameraEndMove[2].position = new Vector3(139.5f, 0);
        ExitPit(stage, Game.CuaState5, 141.5f, 150, Ground5);

        // The thrown bomb flies its arc, then falls on through the snow; back to the pool in 5 s.
        Body(Game.BoomSt5, false);
        Game.BoomSt5.tag = "enemy";
        Box(Game.BoomSt5, 0.4f, 0.4f, true);
        Game.BoomSt5.AddComponent<ReCycleObj>();

        Game.TankSt5.tag = "enemy";
        EnemyBox(Game.TankSt5.AddComponent<TankSt5>(), 3, 2, 1.5f);
        Animate(Game.TankSt5, Clip("TankSt5", 1, true), Clip("Attack", 1, true));

        Game.Bulet_BossSt5.tag = "enemy";
        Game.Bulet_BossSt5.AddComponent<BuletBossSt5>();
        Box(Game.Bulet_BossSt5, 0.3f, 0.3f, true);

        Game.BossState5.tag = "enemy";
        EnemyBox(Game.BossState5.AddComponent<Boss_St5>(), 10, 2, 2, 0);
        Animate(Game.BossState5, Clip("Open", 0.5f, false));
    }

    /// <summary>The exit pit from x0 to x1: the stage's gate is its Land lid, flush with the
    /// ground's top (pivot at the pit's bottom), and `nextmap` waits inside, so the player drops
    /// onto it only once the gate is hidden or flattened. As Land the lid holds a dead player too,
    /// and as a Surface it is too thin for the player's drop-through ray to find.</summary>
    void ExitPit(Transform stage, GameObject gate, float x0, float x1, float top)
    {
        const float bottom = -5;
        gate.transform.SetParent(stage);
        gate.transform.localPosition = new Vector3((x0 + x1) / 2, bottom);
        gate.layer = GroundLayer;
        gate.tag = "Land";
        gate.SetActive(true);
        Box(gate, x1 - x0, 0.3f, false, 0, top - bottom - 0.15f);
        Box(Obj("nextmap", stage, (x0 + x1) / 2, (top + bottom) / 2, "nextmap"), x1 - x0, top - bottom - 1, true);
    }

    /// <summary>An enemy's hp and its trigger box of w x h standing on its pivot (centred when oy is 0).</summary>
    static void EnemyBox(IEnemyBasic enemy, int hp, float w, float h, float oy = -1)
    {
        enemy.MaxHpEnemy = hp;
        Box(enemy.gameObject, w, h, true, 0, oy < 0 ? h / 2 : oy);
    }
}
