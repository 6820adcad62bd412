using UnityEngine;

public partial class Scene
{
    /// <summary>Stage 8's content under State[7], and the prefabs that only it uses.</summary>
    void BuildStage8()
    {
        var stage = Game.State[7].transform;
        Surface(stage, "Ground", "Land", -9, 60, -3);
        CameraEndMove[5].position = new Vector3(46, 0, 0);
        EnemyBullet(Game.buletHoaNhaDan, 4);
        Game.buletDragon.tag = "enemy";
        Box(Game.buletDragon, 0.3f, 0.3f, true);
        Body(Game.buletDragon, true);
        Game.buletDragon.AddComponent<BuletBoss2>();

        // The crouching gunner comes first, at hp 0, so that one player shot kills it; it is hit
        // low, by a crouching shot, below its own shot that starts 0.4 above it.
        var gunner = Obj("EnemyNupBan", stage, 7.5f, -3, "enemy");
        Render(gunner, 0.8f, 0.5f);
        Box(gunner, 0.8f, 0.25f, true, 0, 0.125f);
        Animate(gunner, Clip("Idle", 1, true), Clip("StatusDungBan", 0.5f, false));
        gunner.AddComponent<EnemyNupBan>();

        // The nest hangs above the way; each Attack sends a flyer that dips from it.
        var nestObj = Obj("SinhQuai8", stage, 14, 0.5f, "enemy");
        Render(nestObj, 1, 1);
        Box(nestObj, 1, 1, true);
        Animate(nestObj, Clip("Idle", 1, true), Clip("Attack", 0.5f, false, ("CreatQuai", 0.3f)));
        var nest = nestObj.AddComponent<SinhQuai8>();
        nest.MaxHpEnemy = 3;
        var flyer = Prefab("EnemyBoss8", "enemy");
        Render(flyer, 0.8f, 0.8f);
        Box(flyer, 0.8f, 0.8f, true);
        flyer.AddComponent<EnemyBoss8>().isTop = true;
        nest.Enemyboss8 = flyer;

        var flower = Obj("HoaNhadanMap8", stage, 20, -3, "enemy");
        Render(flower, 1, 1);
        Box(flower, 1, 1, true, 0, 0.5f);
        Animate(flower, Clip("Idle", 1, true), Clip("Attack", 0.5f, false, ("CreateBullet", 0.3f)));
        flower.AddComponent<HoaNhadanMap8>().MaxHpEnemy = 2;

        // The dragon head sits on its wall and spits 3 below and 2 left of itself.
        var wall = Obj("TuongChan", stage, 30, -0.5f);
        Render(wall, 1, 5);
        Box(wall, 1, 5, false);
        var head = Obj("DauRong", stage, 31.5f, 0, "enemy");
        Render(head, 1.5f, 3);
        Box(head, 1.5f, 3, true, 0, -1);
        Animate(head, Clip("Idle", 1, true), Clip("Attack", 1, false, ("SinhDan", 0.5f)));
        var dragon = head.AddComponent<DauRongControll>();
        dragon.MaxHpEnemy = 4;
        dragon.TuongChan = wall;

        Trigger(stage, "inboss8", 36);

        var bossObj = Obj("BossState8", stage, 50, -1.5f, "enemy");
        Render(bossObj, 3, 3);
        Box(bossObj, 3, 3, true);
        var boss = bossObj.AddComponent<BossState8Controller>();
        boss.MaxHpEnemy = 8;
        boss.TimObj = Obj("TimObj", stage, 50, -1);
        Render(boss.TimObj, 1, 1);

        Trigger(stage, "nextmap", 53);
    }
}
