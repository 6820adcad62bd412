using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Stages 7 and 8 played from their title card's Next button.</summary>
public class Stage7And8Tests : Play
{
    static GameObject Named(string name) => Engine.Objects.First(o => o.name == name);
    static GameObject[] Live(string name) => Engine.Objects.Where(o => o.activeInHierarchy && o.name == name + "(Clone)").ToArray();
    float X => Player.transform.position.x;

    /// <summary>Waits in steps of 0.05 s, up to the limit, until the condition holds.</summary>
    void WaitFor(Func<bool> done, float limit = 10)
    {
        for (float t = 0; !done() && t < limit; t += 0.05f) Do("wait 0.05");
        Assert.True(done());
    }

    /// <summary>Jumps when the named shot, coming from the right, is 1 from the player, frame by frame.</summary>
    void JumpOver(string bullet)
    {
        for (int i = 0; i < 300 && !Live(bullet).Any(b => b.transform.position.x - X < 1); i++) Do("wait 0.01");
        Do("tap x", "wait 1");
    }

    /// <summary>Fires n shots, a quarter second apart, so that no third-shot lock swallows one.</summary>
    void Shoot(int n)
    {
        for (int i = 0; i < n; i++) Do("tap z", "wait 0.25");
    }

    [Fact]
    public void Stage7DoorMinionsGunsSpikedWallAndNextmap()
    {
        Enter(7);
        Assert.Equal(-6.89f, X, 2);
        Assert.Same(Scene.Sound.SoundState5, Scene.Sound.BackgroundSound.clip);
        Do("press right", "wait 4.5", "release right");
        var wall = Named("TuongGai");
        Assert.Equal("Attack", wall.GetComponent<Animator>().CurrentState);
        Shoot(4);
        Assert.False(wall.activeSelf);
        foreach (var y in new[] { -2f, -1f })
            Assert.Contains(Live("EffectNoCau"), e => Vector3.Distance(e.transform.position, new Vector3(8, y)) < 0.01f);

        // Past inboss7 the camera pans to the boss; the door's timer runs within 6 of it.
        Do("press right", "wait 2.65", "release right", "wait 2");
        Assert.Equal(20, Scene.Camera.transform.position.x, 2);
        var boss = Named("BossState7").GetComponent<BossState7Controll>();
        WaitFor(() => boss.CuaMap7.CurrentState == "Attack", 8);
        Do("wait 0.3");
        Assert.Empty(Live("EnemyState7"));
        Do("wait 1.3");
        var minions = Live("EnemyState7").Select(m => m.transform.position.x).OrderBy(x => x).ToArray();
        Assert.InRange(minions.Length, 1, 3);
        for (int i = 1; i < minions.Length; i++) Assert.Equal(1.25f, minions[i] - minions[i - 1], 1);
        Shoot(3);
        Do("wait 0.7");
        Assert.Empty(Live("EnemyState7"));
        Assert.Equal("Idle", boss.CuaMap7.CurrentState);

        // Within 5 of the guns: each fires at the player; a step back lets the shots pass.
        Do("press right", "wait 0.65", "release right");
        WaitFor(() => Live("Boss2bullet").Length > 0, 5);
        var shot = Live("Boss2bullet")[0].GetComponent<BulletMove>().Direct;
        Assert.True(shot.x < 0 && shot.y < 0);
        Do("press left", "wait 0.4", "release left", "wait 1.5", "tap right");
        Assert.Equal(3, Controller.Mang);
        for (int i = 0; i < 30 && boss.gameObject.activeSelf; i++) Shoot(1);
        Assert.False(boss.gameObject.activeSelf);
        Assert.False(boss.Gun1.activeSelf);
        Assert.False(boss.Gun2.activeSelf);
        foreach (var part in new[] { boss.gameObject, boss.Gun1, boss.Gun2 })
            Assert.Contains(Live("EffectNoCau"), e => Vector3.Distance(e.transform.position, part.transform.position) < 0.01f);

        WaitFor(() => Live("Boss2bullet").Length == 0);
        Do("press right");
        WaitFor(() => Controller.level == 8, 6);
        Do("release right", "wait 2.1");
        Assert.Equal("STAGE 8 ...", Controller.TxtNameState.text);
        Assert.True(Controller.PanelWin.activeSelf);
    }

    [Fact]
    public void Stage8GunnerNestFlowerDragonBossAndEnding()
    {
        Enter(8);
        Assert.Equal(-6.89f, X, 2);
        Assert.Same(Scene.Sound.SoundState5, Scene.Sound.BackgroundSound.clip);

        // The gunner turns to the player and fires level every 2 s within 8; a crouching shot kills it.
        Do("press right", "wait 2.2", "release right");
        WaitFor(() => Live("Bullet").Length > 0, 4);
        var gunner = Named("EnemyNupBan").GetComponent<EnemyNupBan>();
        Assert.False(gunner.IsFacingRight);
        var level = Live("Bullet")[0].GetComponent<BulletMove>().Direct;
        Assert.True(level.x < 0 && Math.Abs(level.y) < 1e-3f);
        Do("tap z", "wait 0.2", "press down", "tap z", "wait 0.8", "release down");
        Assert.False(gunner.gameObject.activeSelf);
        JumpOver("Bullet");

        // Within 8 of the nest: a flyer dips from it, comes back, flies 12 left in 6 s and is pooled.
        Do("press right", "wait 2.3", "release right");
        WaitFor(() => Live("EnemyBoss8").Length > 0, 5);
        var flyer = Live("EnemyBoss8")[0].transform;
        Do("wait 0.3");
        Assert.True(flyer.position.y < -0.8f);
        Do("wait 0.4");
        Assert.Equal(0.5f, flyer.position.y, 1);
        Do("wait 3");
        Assert.Equal(8, flyer.position.x, 0);
        Do("wait 3.1");
        Assert.False(flyer.gameObject.activeSelf);

        // The flower shoots at the player within 5: three hits kill it, a jump clears its shot.
        Do("press right", "wait 2.8", "release right");
        WaitFor(() => Live("buletHoaNhaDan").Length > 0, 4);
        Assert.True(Live("buletHoaNhaDan")[0].GetComponent<BulletMove>().Direct.x < 0);
        Shoot(3);
        JumpOver("buletHoaNhaDan");
        Assert.False(Named("HoaNhadanMap8").activeSelf);

        // The dragon head spits at the player within 8, and its wall holds him until it is
        // killed; then it blows the wall up. Hit on the way, he comes back and walks into the
        // wall while he flashes.
        Do("press right", "wait 3", "release right");
        WaitFor(() => Live("buletDragon").Length > 0, 4);
        JumpOver("buletDragon");
        Do("press right");
        WaitFor(() => Controller.Mang == 2);
        Do("wait 3");
        WaitFor(() => X > 29);
        Do("wait 0.5", "release right");
        Assert.InRange(X, 29, 29.5f);
        Shoot(5);
        Assert.False(Named("DauRong").activeSelf);
        Assert.False(Named("TuongChan").activeSelf);
        Assert.Equal(2, Controller.Mang);

        // Past inboss8 the camera pans to the boss; killed, it hides its heart.
        Do("press right", "wait 4.5", "release right", "wait 1");
        Assert.Equal(46, Scene.Camera.transform.position.x, 1);
        var boss = Named("BossState8");
        for (int i = 0; i < 30 && boss.GetComponent<IEnemyBasic>().HpEnemy > 0; i++) Do("tap z", "wait 0.8");
        // At hp 0 the player walks into it: he dies and it stands; his next shot kills it and scores.
        int score = Controller.Score;
        Do("press right");
        WaitFor(() => Controller.Mang == 1);
        Do("release right", "wait 4");
        Assert.True(boss.activeSelf);
        for (int i = 0; i < 30 && boss.activeSelf; i++) Shoot(1);
        Assert.False(boss.activeSelf);
        Assert.Equal(score + 100, Controller.Score);
        Assert.False(Named("TimObj").activeSelf);

        Do("press right");
        WaitFor(() => Controller.level == 9, 6);
        Do("release right", "wait 2.1", "click next", "wait 1");
        Assert.True(Controller.State[8].activeSelf);
        Assert.Equal(1, Controller.State.Count(s => s.activeSelf));
        Assert.False(Controller.Player.activeSelf);
        Assert.False(Controller.PanelWin.activeSelf);
    }
}
