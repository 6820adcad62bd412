/*
 * Runs one scene's game flow as a shared singleton, with four paths. Starting from home shows a
 * stage title, then after three seconds enables the first stage. Winning or losing shows a result
 * panel, clears the level, and, on a win, moves the level on. The Next button then builds the
 * following stage from the level number. Pause, home and sound buttons switch time scale, panels
 * and music. ResetData is the common cleanup that every path except pause runs before a level is
 * shown again. The two flags checkwin and checklose decide which inputs still count once a round
 * has ended.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class IGameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the controller; if a second instance wakes, it
    /// replaces the first.
    /// </summary>
    public static IGameController Instance;

    public GameObject EnemyDieEffect;
    public GameObject EnemyDieWater;
    public GameObject EffectNoCau;
    public GameObject EffectDanban;
    public GameObject EffectEnemy2Die;
    public GameObject EffectEnemy1Die;
    public GameObject Bullet;
    public GameObject Boss1Bullet;
    public GameObject Boss2bullet;
    public GameObject BuletDo;
    public GameObject ItemDanR;
    public GameObject ItemDanM;
    public GameObject ItemDanL;
    public GameObject ItemDanF;
    public GameObject ItemDanS;
    public GameObject ItemDanB;
    public GameObject ItemBay;


    public GameObject JoyStickControl;
    public GameObject PanelHome;
    public GameObject PanelWin;
    public GameObject PanelLose;
    public GameObject PanelPause;
    public GameObject PanelMenu;
    public GameObject BtnPause;
    public GameObject Player;
    public GameObject PlayerEffecrRun;
    // MAP 2
    public GameObject Nencua2;
    public GameObject Nencua3;
    public GameObject Nencua4;
    public GameObject Nencua5;
    public GameObject BossMap2;
    public GameObject Cua2;
    public GameObject Cua3;
    public GameObject Cua4;
    public GameObject Cua5;
    public GameObject Cua6;
    public GameObject Cua7;
    public GameObject Cua8;
    public GameObject BossState4;
    public GameObject CameraObj;

    public GameObject BossTronMap2;
    public GameObject BuletBossMap2;
    public GameObject BuletBossState3;
    public GameObject BossStateM4;
    public GameObject BuletBossState4;
    public GameObject BossState3;
    public GameObject BossState5;

    public GameObject HoatCanhMap2;
    public GameObject HoatCanhMap3;

    public GameObject DaLan;
    public GameObject botDie;

    public GameObject BuletEnemyWater;

    public GameObject EnemyDoMap2Run;
    public GameObject EnemyDoMap2Nhay;

    /// <summary>
    /// Indexed by level - 1, so element 0 is stage 1; btnNextLv reads it after CheckWin has already
    /// raised level.
    /// </summary>
    public List<GameObject> State;

    /// <summary>
    /// Same level - 1 indexing as State; btnNextLv restarts the entry for the new level.
    /// </summary>
    public List<GameObject> DataState;

    public int status_map2;
    /// <summary>
    /// Only zeroed here, in ResetData.
    /// </summary>
    public int sinhboss;
    public bool _manboss_bool;
    public bool Boss1Active_bool;
    public Transform PostBoss1;

    /// <summary>
    /// Shown in both result panels by ShowText; reset to 3 only by btnHome, not by ResetData or a
    /// new game.
    /// </summary>
    public int Mang;
    public Text TxtScoreLose;
    public Text TxtMangLose;
    public Text TxtNameState;

    public Text TxtScoreWin;
    public Text TxtMangWin;
    public Text TxtHiScoreWin;
    public Text TxtHiScoreLose;

    public GameObject btnHomeWin;
    public GameObject btnNextWin;

    [HideInInspector]
    public bool checkwin;
    [HideInInspector]                    
    public bool checklose;

    /// <summary>
    /// Zeroed only when a game starts from home, so it builds up across stages; ShowText compares
    /// it with the stored best.
    /// </summary>
    public int Score;

    /// <summary>
    /// Counts from 1; ShowText only has titles for 1 to 8.
    /// </summary>
    public int level = 1;

    /// <summary>
    /// Index 0 is shown when the "sound" preference is 0, index 1 otherwise.
    /// </summary>
    public Sprite[] SpritesSound;

    public GameObject BtnSound;
    public GameObject BoomSt5;
    public bool CameraPause;
    public GameObject TankSt5;
    public GameObject Bulet_BossSt5;
    public GameObject CuaState5;
    public GameObject CuaMap6;

    // map 7
    public GameObject buletHoaNhaDan;
    public GameObject buletDragon;

    private void Awake()
    {
        Instance = this;
        JoyStickControl.SetActive(false);
        PanelMenu.SetActive(false);
        CameraPause = false;
        // GetInt returns 0 when the key is missing, so a first run shows sprite 0, the same sprite
        // BtnSettingSound shows while its music is playing.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            BtnSound.GetComponent<Image>().sprite = SpritesSound[0];
        }
        else
        {
            BtnSound.GetComponent<Image>().sprite = SpritesSound[1];
        }
    }

    public void CreateEnemyDieEffect(Vector3 position)
    {
        EnemyDieEffect.Spawn(position);
    }
    public void btnHomeStartGame()
    {
        Score = 0;
        level = 1;
        ResetData();
        PanelHome.SetActive(false);
        btnHomeWin.SetActive(false);
        btnNextWin.SetActive(false);
        // PanelWin is reused as a title screen; its Home and Next buttons are hidden until
        // StartGame shows them again three seconds later.
        PanelWin.SetActive(true);
        // The title typing takes 2 s, so the banner is hidden before StartGame's 3 s wait ends.
        ShowText(() =>
        {
            API.HideBanner();
        });

        StartCoroutine(StartGame());

    }
    IEnumerator StartGame()
    {
        // WaitForSeconds uses scaled time, so a time scale of 0 would hold this wait.
        yield return new WaitForSeconds(3);
        btnHomeWin.SetActive(true);
        btnNextWin.SetActive(true);
        PanelWin.SetActive(false);

        SoundManagerController.Instance.BackgroundSound.clip = SoundManagerController.Instance.SoundState1;
        SoundManagerController.Instance.PlayBackgoundSound(true);

        State[0].SetActive(true);
        CameraObj.transform.position = new Vector3(0, 0, -10);
        Player.SetActive(true);
        // Places the player 2.5 units right of the view's left edge, at a height of
        // orthographicSize. For example, aspect 16/9 and size 5 give x = -8.89 + 2.5 = -6.39 and y
        // = 5. The z value is taken from this controller's transform.
        Player.transform.position = new Vector3(-(Camera.main.aspect * Camera.main.orthographicSize) + 2.5f, Camera.main.orthographicSize, transform.position.z);
        IPlayerController.Instance.PlayerReSet();
        IPlayerController.Instance._bulletIndex = 0;
        IPlayerController.Instance.AnItemR = false;
        JoyStickControl.SetActive(true);
        PanelMenu.SetActive(true);
        DataState[0].SetActive(true);
    }
    /// <summary>
    /// Clears flags, bosses, every stage and data object, and pooled objects with the listed tags;
    /// it leaves Score, level and Mang unchanged.
    /// </summary>
    void ResetData()
    {
        checkwin = false;
        checklose = false;
        _manboss_bool = false;
        CameraPause = false;
        sinhboss = 0;
        BossMap2.SetActive(false);
        BossState4.SetActive(false);
        CuaMap6.transform.localScale = Vector3.one;
        for (int i = 0; i < State.Count; i++)
        {
            State[i].SetActive(false);
        }
        for (int i = 0; i < DataState.Count; i++)
        {
            DataState[i].SetActive(false);
        }
        // Each tag is searched separately; FindGameObjectsWithTag only returns active objects, so
        // inactive ones with these tags are left where they are.
        GameObject[] GameObjects = GameObject.FindGameObjectsWithTag("enemy");
        foreach (GameObject gameObject in GameObjects)
        {
            gameObject.Recycle();
        }
        GameObjects = GameObject.FindGameObjectsWithTag("remove");
        foreach (GameObject gameObject in GameObjects)
        {
            gameObject.Recycle();
        }
        GameObjects = GameObject.FindGameObjectsWithTag("b");
        foreach (GameObject gameObject in GameObjects)
        {
            gameObject.Recycle();
        }
        GameObjects = GameObject.FindGameObjectsWithTag("f");
        foreach (GameObject gameObject in GameObjects)
        {
            gameObject.Recycle();
        }
        GameObjects = GameObject.FindGameObjectsWithTag("l");
        foreach (GameObject gameObject in GameObjects)
        {
            gameObject.Recycle();
        }
        GameObjects = GameObject.FindGameObjectsWithTag("r");
        foreach (GameObject gameObject in GameObjects)
        {
            gameObject.Recycle();
        }
        GameObjects = GameObject.FindGameObjectsWithTag("m");
        foreach (GameObject gameObject in GameObjects)
        {
            gameObject.Recycle();
        }
        GameObjects = GameObject.FindGameObjectsWithTag("s");
        foreach (GameObject gameObject in GameObjects)
        {
            gameObject.Recycle();
        }
    }
    public void btnPause()
    {
        // Once a round is won or lost, pausing is ignored, so a time scale of 0 cannot hide a
        // result panel.
        if (checkwin || checklose)
            return;
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.SoundPause, 1f);
        PanelPause.SetActive(true);
        BtnPause.SetActive(false);

        // A time scale of 0 also holds the WaitForSeconds in StartGame and Lose until btnContinues
        // or btnHome sets it back to 1.
        Time.timeScale = 0;
        JoyStickControl.SetActive(false);
        API.ShowFull();

    }
    public void btnContinues()
    {
        Time.timeScale = 1;
        BtnPause.SetActive(true);
        PanelPause.SetActive(false);
        JoyStickControl.SetActive(true);
    }
    public void btnHome()
    {
        // Restored first because home can be reached from the pause panel while time is frozen.
        Time.timeScale = 1;
        Mang = 3;
        SoundManagerController.Instance.BackgroundSound.clip = SoundManagerController.Instance.SoundHome;
        SoundManagerController.Instance.PlayBackgoundSound(false);
        IPlayerController.Instance.PlayerRender.flipX = false;
        JoyStickControl.SetActive(false);
        PanelPause.SetActive(false);
        PanelMenu.SetActive(false);
        BtnPause.SetActive(true);
        PanelHome.SetActive(true);
        PanelWin.SetActive(false);
        PanelLose.SetActive(false);
        Player.SetActive(false);
        // Detaches the player from any parent before ResetData deactivates the stage objects.
        Player.transform.SetParent(null);
        ResetData();
        API.ShowBanner();
    }
    private void ShowText(System.Action callback = null)
    {
        // Cleared so DOText types the title from an empty string; for a level outside 1 to 8 no
        // tween starts, the text stays empty and the callback is never run.
        TxtNameState.text = string.Empty;

        if (level == 1)
        {
            TxtNameState.DOText("STAGE 1 JUNGLE", 2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (callback != null) callback.Invoke();
            });
        }
        else if (level == 2)
        {
            TxtNameState.DOText("STAGE 2 BASE 1", 2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (callback != null) callback.Invoke();
            });
        }
        else if (level == 3)
        {
            TxtNameState.DOText("STAGE 3 WATERFALL", 2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (callback != null) callback.Invoke();
            });
        }
        else if (level == 4)
        {
            TxtNameState.DOText("STAGE 4 BASE 2", 2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (callback != null) callback.Invoke();
            });
        }
        else if (level == 5)
        {
            TxtNameState.DOText("STAGE 5 SNOW FIELD", 2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (callback != null) callback.Invoke();
            });
        }
        else if (level == 6)
        {
            TxtNameState.DOText("STAGE 6 ENEGY ZONE", 2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (callback != null) callback.Invoke();
            });
        }
        else if (level == 7)
        {
            TxtNameState.DOText("STAGE 7 ...", 2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (callback != null) callback.Invoke();
            });
        }
        else if (level == 8)
        {
            TxtNameState.DOText("STAGE 8 ...", 2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (callback != null) callback.Invoke();
            });
        }
        TxtMangLose.text = Mang.ToString();
        TxtMangWin.text = Mang.ToString();
        TxtScoreLose.text = Score.ToString();
        TxtScoreWin.text = Score.ToString();

        // The best score is kept in PlayerPrefs under "MaxScore" and only grows; both panels then
        // read the stored value, so they show the new best at once.
        if (Score > PlayerPrefs.GetInt("MaxScore", 0))
        {
            PlayerPrefs.SetInt("MaxScore", Score);
        }
        TxtHiScoreLose.text = PlayerPrefs.GetInt("MaxScore", 0).ToString();
        TxtHiScoreWin.text = PlayerPrefs.GetInt("MaxScore", 0).ToString();
    }
    /// <summary>
    /// checkwin is set last, after ResetData, so later CheckLose and btnPause calls are ignored
    /// until the next stage or home clears it. level is raised before ShowText so the title names
    /// the next stage.
    /// </summary>
    public void CheckWin()
    {
        PanelMenu.SetActive(false);
        PanelWin.SetActive(true);
        Player.SetActive(false);
        level++;
        ShowText(() =>
        {
            // The callback runs after the 2 s title tween; if Next was pressed in that time,
            // PanelWin is already hidden and no banner is shown.
            if (PanelWin.activeInHierarchy)
            {
                API.ShowBanner();
            }
            API.ShowFull();
        });
        JoyStickControl.SetActive(false);
        ResetData();
        checkwin = true;
    }
    public void CheckLose()
    {
        // A win already recorded blocks a later loss. Setting checklose at once blocks pausing
        // during the 2 s before the lose panel appears.
        if (checkwin)
            return;
        SoundManagerController.Instance.BackgroundSound.clip = SoundManagerController.Instance.SoundLose;
        SoundManagerController.Instance.PlayBackgoundSound(false);
        checklose = true;
        JoyStickControl.SetActive(false);
        StartCoroutine(Lose());
    }
    IEnumerator Lose()
    {
        yield return new WaitForSeconds(2f);
        ShowLose();
    }
    public void ShowLose()
    {
        PanelMenu.SetActive(false);
        PanelLose.SetActive(true);
        Player.SetActive(false);
        ShowText(() =>
        {
            API.ShowFull();
            API.ShowBanner();
        });
        JoyStickControl.SetActive(false);
        ResetData();
    }
    public void btnNextLv()
    {
        ResetData();
        // level was already raised by CheckWin, so after stage 1 is won, level is 2 and State[1]
        // is shown.
        State[level - 1].SetActive(true);
        PanelWin.SetActive(false);
        Camera.main.transform.position = new Vector3(0, 0, -10);
        // For level 9 and above the method stops here, after showing the state object and
        // resetting the camera, without restoring the player, music or controls.
        if (level >= 9) return;
        Player.SetActive(true);
        IPlayerController.Instance.PlayerReSet();
        IPlayerController.Instance.StartCoroutine("DoimauGameObj");

        // Levels 2 and 4 share one track, level 3 has its own, and level 5 and all others use
        // SoundState5.
        if (level == 2 || level == 4)
        {
            SoundManagerController.Instance.BackgroundSound.clip = SoundManagerController.Instance.SoundState24;
            SoundManagerController.Instance.PlayBackgoundSound(true);
        }
        else if (level == 3)
        {
            SoundManagerController.Instance.BackgroundSound.clip = SoundManagerController.Instance.SoundState3;
            SoundManagerController.Instance.PlayBackgoundSound(true);
        }
        else if (level == 5)
        {
            SoundManagerController.Instance.BackgroundSound.clip = SoundManagerController.Instance.SoundState5;
            SoundManagerController.Instance.PlayBackgoundSound(true);
        }
        else
        {
            SoundManagerController.Instance.BackgroundSound.clip = SoundManagerController.Instance.SoundState5;
            SoundManagerController.Instance.PlayBackgoundSound(true);
        }
        
        // Stages 2, 3 and 4 start the player at the centre, with botDie on only in stage 3; the
        // other stages use the left-edge start, with an offset of 2 rather than the 2.5 used for
        // stage 1.
        if (level == 2 || level == 4 || level ==3)
        {
            Player.transform.position = new Vector3(0, 0, Player.transform.position.z);
            if (level == 3)
            {
                botDie.SetActive(true);
            }
            else
            {
                botDie.SetActive(false);
            }
        }
        else
        {
            Player.transform.position = new Vector3(-(Camera.main.aspect * Camera.main.orthographicSize) + 2, Camera.main.orthographicSize, transform.position.z);
        }
        JoyStickControl.SetActive(true);
        PanelMenu.SetActive(true);
        // Turning the object off and then on makes Unity run its OnDisable and OnEnable again,
        // even though ResetData had already deactivated it.
        DataState[level - 1].SetActive(false);
        DataState[level - 1].SetActive(true);
        API.HideBanner();
    }
    /// <summary>
    /// Ends stage 3. A HoatCanhMap3 object is spawned at the player, glides to x = 0 at 2 units per
    /// second, jumps, and 0.8 s later both it and Boss3 are recycled and CheckWin runs. A spawn at
    /// x = -6 takes 3 s to reach the centre.
    /// </summary>
    public void ChuyenCanhMap3(GameObject Boss3)
    {
        GameObject obj = HoatCanhMap3.Spawn(IPlayerController.Instance.transform.position);
        obj.transform.DOMoveX(0, Mathf.Abs(obj.transform.position.x) / 2f).OnComplete(() =>
        {
            obj.GetComponent<Animator>().Play("HoatCanhJump");
            obj.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 6);
            StartCoroutine(RecyCle(obj, Boss3));
        });
    }
    IEnumerator RecyCle(GameObject obj, GameObject obj2)
    {
        yield return new WaitForSeconds(0.8f);
        obj.Recycle();
        obj2.Recycle();
        CheckWin();
    }
    public void BtnSettingSound()
    {
        // A value of 0 means music on: pressing then stores 1 and stops the music; pressing again
        // stores 0 and restarts it.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            BtnSound.GetComponent<Image>().sprite = SpritesSound[1];
            PlayerPrefs.SetInt("sound", 1);
            SoundManagerController.Instance.StopBackgoundSound();
        }
        else
        {
            BtnSound.GetComponent<Image>().sprite = SpritesSound[0];
            PlayerPrefs.SetInt("sound", 0);
            SoundManagerController.Instance.PlayBackgoundSound(false);
        }
    }
    /// <summary>
    /// Shares a store link built from the package name that API.Instance.Infor holds.
    /// </summary>
    public void BtnShare()
    {
        FacebookController.ShareAppLink("https://play.google.com/store/apps/details?id=" + API.Instance.Infor.info.package, null);
    }

    public void ShowVideoAds()
    {
        // The video is requested with a null callback, so nothing here reacts when it ends.
        API.ShowVideo(null);
    }
}
