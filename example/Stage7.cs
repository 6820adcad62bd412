using UnityEngine;

public partial class Scene
{
    /// <summary>Stage 7's content under State[6], and the prefabs that only it uses.</summary>
    void BuildStage7()
    {
        var stage = Game.State[6].transform;
        Surface(stage, "Ground", "Land", -9, 40, -3);
        CameraEndMove[4].position = new Vector3(20, 0, 0);

        // The spiked wall on the way: it plays Attack once the player is within 2.
        var wall = Obj("TuongGai", stage, 8, -3, "enemy");
        Render(wall, 1, 2);
        Box(wall, 1, 2, true, 0, 1);
        Animate(wall, Clip("Idle", 1, true), Clip("Attack", 0.5f, true));
        wall.AddComponent<TuongGaiControll>().MaxHpEnemy = 3;

        Trigger(stage, "inboss7", 12);

        // The boss stands 1 above the ground, so that its minions come out of the door onto it; its
        // guns sit right of its left edge, so that from x 14 to 15 the door opens but no gun fires.
        var bossObj = Obj("BossState7", stage, 20, -2, "enemy");
        Render(bossObj, 2, 3);
        Box(bossObj, 2, 3, true, 0, 0.5f);
        var boss = bossObj.AddComponent<BossState7Controll>();
        boss.MaxHpEnemy = 8;
        boss.Gun1 = Boss7Gun(bossObj.transform, "Gun1", 0);
        boss.Gun2 = Boss7Gun(bossObj.transform, "Gun2", 1.2f);
        var door = Obj("CuaMap7", bossObj.transform, -0.5f, -0.5f);
        Render(door, 1, 1);
        boss.CuaMap7 = Animate(door, Clip("Idle", 1, true), Clip("Attack", 1, true));
        boss.EnemyPrefab = Minion7();

        Trigger(stage, "nextmap", 27);
    }

    /// <summary>One of the boss's guns on its roof, a child of the boss.</summary>
    GameObject Boss7Gun(Transform boss, string name, float x)
    {
        var gun = Obj(name, boss, x, 2.5f, "enemy");
        Render(gun, 0.8f, 0.8f);
        Box(gun, 0.8f, 0.8f, true);
        gun.AddComponent<BoxBoss7Attk>().MaxHpEnemy = 2;
        return gun;
    }

    /// <summary>The boss's minion: the game's ground runner (IEnemy2), falling onto the ground and running left.</summary>
    static GameObject Minion7()
    {
        var minion = Prefab("EnemyState7", "enemy");
        Render(minion, 0.6f, 1.2f);
        Animate(minion, Clip("Run", 0.5f, true), Clip("Jump", 0.5f, true));
        Box(minion, 0.6f, 1.2f, false, 0, 0.6f);
        Body(minion, false);
        minion.AddComponent<IEnemy2>().EnemyTransform = minion.transform;
        return minion;
    }
}
