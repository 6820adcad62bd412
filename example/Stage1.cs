using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class Scene
{
    /// <summary>
    /// Stage 1's content under State[0] and DataState[0], and the prefabs that only it uses.
    /// The ground's top is at y -2.5 and water lies level with it. From the start (x -6.39):
    /// platform x -4..-1 (top -1.2), water x 6..10, `endspawn` x 22, sniper x 30, Gun1 x 38,
    /// Gun2 x 42, water x 44..58 with EnemyWater at x 47 and the bridge over x 52..58,
    /// SpawnItemBay x 62, BoxSinhDan x 68, `inboss1` x 76, the camera stops at x 82, the boss at
    /// x 88 with its wall (EndMap) over x 89..90, `nextmap` x 90.5; the ground ends at x 100.
    /// </summary>
    void BuildStage1()
    {
        const float top = -2.5f;
        var stage = Game.State[0].transform;

        AnimationClip[] Clips(params string[] names) => names.Select(n => Clip(n, 0.5f, false)).ToArray();

        // An enemy standing at (x, y) with a trigger box of w x h above its pivot.
        T Enemy<T>(string name, Transform parent, float x, float y, int hp, float w, float h, params AnimationClip[] clips) where T : IEnemyBasic
        {
            var go = Obj(name, parent, x, y);
            var enemy = go.AddComponent<T>();
            enemy.MaxHpEnemy = hp;
            enemy.sprite = Render(go, w, h);
            Box(go, w, h, true, 0, h / 2);
            if (clips.Length > 0) enemy.EnemyAni = Animate(go, clips);
            return enemy;
        }

        Surface(stage, "Land1", "Land", -9, 6, top);
        Surface(stage, "Platform1", "Land", -4, -1, -1.2f);
        Surface(stage, "Water1", "Water", 6, 10, top);
        Surface(stage, "Land2", "Land", 10, 44, top);

        // Runners: the spawner is the stage data itself, so entering the stage starts it again.
        var runner = Prefab("Enemy2", "enemy");
        var runnerScript = runner.AddComponent<IEnemy2>();
        runnerScript.EnemyTransform = runner.transform;
        Render(runner, 0.6f, 1.3f);
        Animate(runner, Clip("Run", 0.4f, true), Clip("Jump", 0.4f, true));
        // The trigger reaches 0.05 below the feet, so it touches water that the feet land on.
        Box(runner, 0.6f, 1.35f, true, 0, 0.625f);
        Box(runner, 0.5f, 1.2f, false, 0, 0.6f);
        Body(runner, false);
        var spawner = Game.DataState[0].AddComponent<ISpawnEnemy2>();
        spawner.EnemyPrefab = runner;
        spawner.RepeatTime = 2;
        Trigger(stage, "endspawn", 22);

        var sniper = Enemy<IEnemy1Attack>("IEnemy1Attack", stage, 30, top, 1, 0.6f, 1.4f, Clips("1", "2", "3"));
        sniper.AttackPositions = new List<Transform>
        {
            Obj("Muzzle_up", sniper.transform, -0.3f, 1.3f).transform,
            Obj("Muzzle", sniper.transform, -0.4f, 0.9f).transform,
            Obj("Muzzle_down", sniper.transform, -0.4f, 0.4f).transform
        };

        var gun1Clips = new[] { "Gun1_Close", "Gun1_Open" }.Concat(Enumerable.Range(0, 12).Select(i => "Gun1_" + i)).ToArray();
        Enemy<Gun1>("Gun1", stage, 38, top, 2, 1, 1, Clips(gun1Clips)).time = 2;
        Enemy<Gun2>("Gun2", stage, 42, top, 2, 1, 1, Clips("Gun2", "Gun2_1", "Gun2_2"));

        // The bridge's planks come before the water under them, so a ray that meets both at the
        // same height reports the plank first.
        var bridge = Obj("CayCau", stage, 52, top);
        Box(bridge, 6, 1, true, 3, 0.5f);
        var cayCau = bridge.AddComponent<CayCau>();
        cayCau.Listchild = Enumerable.Range(0, 6).Select(i => Surface(bridge.transform, "Plank" + i, "Land", i, i + 1, 0)).ToList();
        Surface(stage, "Water2", "Water", 44, 58, top);
        Surface(stage, "Land3", "Land", 58, 100, top);

        var water = Obj("EnemyWater", stage, 47, top);
        var waterEnemy = water.AddComponent<EnemyWater>();
        waterEnemy.MaxHpEnemy = 2;
        waterEnemy.Sprites = new[] { Blank(1, 0.3f), Blank(1, 1) };
        Render(water, 1, 1);
        var round = water.AddComponent<CircleCollider2D>();
        round.isTrigger = true;
        round.offset = new Vector2(0, 0.5f);
        waterEnemy.Collider2D = round;
        Render(Game.BuletEnemyWater, 0.4f, 0.4f);
        Game.BuletEnemyWater.tag = "enemy";
        Box(Game.BuletEnemyWater, 0.4f, 0.4f, true);
        Game.Boss1Bullet.tag = "enemy";
        Game.Boss1Bullet.AddComponent<BulletBoss1>();
        Render(Game.Boss1Bullet, 0.3f, 0.3f);
        Box(Game.Boss1Bullet, 0.3f, 0.3f, true);
        Body(Game.Boss1Bullet, false);

        // The carrier flies in at the trigger's height, low enough for a straight shot.
        var itemTrigger = Obj("SpawnItemBay", stage, 62, -2.2f);
        Box(itemTrigger, 0.6f, 10, true, 0, 2.2f);
        itemTrigger.AddComponent<SpawnItemBay>().Loaidan = 1;
        // Tagged remove, so that a stage's reset clears a carrier still flying.
        Game.ItemBay.tag = "remove";
        var carrier = Game.ItemBay.AddComponent<ItemBay>();
        carrier.speed = 2;
        Render(Game.ItemBay, 1, 1.4f);
        Box(Game.ItemBay, 1, 1.4f, true);

        var box = Enemy<BoxSinhDan>("BoxSinhDan", stage, 68, top, 2, 1, 1,
            Clip("BoxDanDong", 1, false, ("OpenBox", 1)), Clip("BoxDan", 1, false, ("CloseBox", 1)));
        box.loaiDan = 3;

        Trigger(stage, "inboss1", 76);
        CameraEndMove[0].position = new Vector3(82, 0);
        Game.PostBoss1.position = new Vector3(82, 0);

        var boss = Enemy<Boss1Controll>("Boss1Controll", stage, 88, top, 8, 1, 1.5f);
        boss.BOSS_BG = Obj("BOSS_BG", boss.transform, 1, 5);
        Render(boss.BOSS_BG, 3, 10);
        boss.Boss_1 = new List<GameObject> { Obj("Boss1_core", boss.transform, 0, 0.75f), Obj("Boss1_top", boss.transform, 0.5f, 4), Obj("Boss1_side", boss.transform, 1.5f, 2) };
        boss.Boss_1.ForEach(part => Render(part, 1, 1.5f));
        Boss_Gun1 BossGun(string name, float x, float y)
        {
            var gun = Enemy<Boss_Gun1>(name, boss.transform, x, y, 3, 0.6f, 0.6f, Clip("Boss1_Gun1", 0.3f, false));
            gun.time = 0.3f;
            gun._post = new Vector3(-0.5f, 0.3f);
            return gun;
        }
        boss.Boss_Gun1 = BossGun("Boss_Gun1", -0.5f, 2.2f).gameObject;
        boss.Boss_Gun2 = BossGun("Boss_Gun2", 0.3f, 3.1f).gameObject;
        // The boss's wall: it kills on touch, and hides when the boss dies.
        boss.EndMap = Obj("EndMap", boss.transform, 1.5f, 0, "enemy");
        Box(boss.EndMap, 1, 6, true, 0, 3);
        Trigger(stage, "nextmap", 90.5f);
    }
}
