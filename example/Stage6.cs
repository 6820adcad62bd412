using System.Reflection;
using UnityEngine;

public partial class Scene
{
    /// <summary>Stage 6's ground top: where its boss stands, at local y -1.61.</summary>
    const float Ground6 = -1.61f;

    /// <summary>Stage 6's content under State[5] and DataState[5], and the prefabs that only it uses.</summary>
    void BuildStage6()
    {
        var stage = Game.State[5].transform;
        Surface(stage, "Ground", "Land", -9, 93, Ground6);

        var flame = Obj("luaphun", stage, 15, Ground6);
        flame.AddComponent<luaphun>();
        Animate(flame, Clip("luamap6stop", 1, true), Clip("luamap6", 1, true));

        var spikes = Obj("DinhbaControll", stage, 25, Ground6);
        spikes.AddComponent<DinhbaControll>();
        Animate(spikes, Clip("Idle", 1, true), Clip("Attack", 0.5f, false));

        var eye = Obj("MatthanBanDan", stage, 40, Ground6);
        EnemyBox(eye.AddComponent<MatthanBanDan>(), 3, 1, 1);

        Trigger(stage, "inboss6", 80);
        CameraEndMove[3].position = new Vector3(86, 0);

        // The boss puts itself at local (90.97, -1.61) on every enable; its Attack clip throws
        // (EventNemdan) once on each of the two restarts that NemDan gives it.
        var boss = Obj("BossState6Controll", stage);
        var controll = boss.AddComponent<BossState6Controll>();
        EnemyBox(controll, 10, 1.5f, 2.5f);
        typeof(BossState6Controll).GetField("speed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controll, 2f);
        Animate(boss, Clip("Idle", 1, true), Clip("Run", 1, true), Clip("Attack", 0.3f, false, ("EventNemdan", 0.1f)));
        controll.DanBoss6 = Prefab("DanBoss6", "enemy");
        Box(controll.DanBoss6, 0.4f, 0.4f, true);
        Body(controll.DanBoss6, false);
        controll.DanBoss6.AddComponent<ReCycleObj>();

        ExitPit(stage, Game.CuaMap6, 93, 100, Ground6);
    }
}
