/*
 * Plays a transition in which the player and joystick are hidden and a spawned run-effect object
 * stands in for the player. The effect slides to the camera's x and grows over 8 seconds, then
 * jumps and is recycled after 0.8 seconds. Then the player and joystick return, and level plus
 * status_map2 decide whether the next section is spawned, the boss is started, or CheckWin runs.
 * StartAni must run before EndAni, because EndAni and the coroutine both use obj, which only
 * StartAni assigns.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HoatCanh : MonoBehaviour
{
    GameObject obj;




    void StartAni()
    {
        // The x and z follow the player, but y is fixed at -2.25, so the effect always appears at
        // that height whatever the player's y.
        obj = IGameController.Instance.PlayerEffecrRun.Spawn(new Vector3(IPlayerController.Instance.transform.position.x, -2.25f,  IPlayerController.Instance.transform.position.z));
        obj.GetComponent<Animator>().Play("PlayerEffectRun");
        IGameController.Instance.Player.SetActive(false);
       IGameController.Instance.JoyStickControl.SetActive(false);
        // The move and scale tweens run at the same time; the target x is read once here, so later
        // camera motion does not change it.
        obj.transform.DOMoveX(Camera.main.transform.position.x, 8f);
        obj.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 8f);

    }
    void EndAni()
    {
        obj.GetComponent<Animator>().Play("PlayerEffectJump");
        // Turning kinematic off lets gravity act, so the upward velocity of 6 makes a jump arc
        // instead of a constant climb.
        obj.GetComponent<Rigidbody2D>().isKinematic = false;
        obj.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 6);
        StartCoroutine(RecyCleObj());
    }

    IEnumerator RecyCleObj()
    {
        yield return new WaitForSeconds(0.8f);
        // Scale and kinematic are put back because the tween grew the object to 1.2 and EndAni
        // made it dynamic; a pooled reuse would otherwise start in that state.
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<Rigidbody2D>().isKinematic = true;
        obj.Recycle();
        gameObject.GetComponent<Animator>().Play("Background2Stand");
        IGameController.Instance.Player.SetActive(true);
      IGameController.Instance.JoyStickControl.SetActive(true);
        IGameController.Instance.checkwin = false;
        int lv = IGameController.Instance.level;
        int status = IGameController.Instance.status_map2;
        // On level 2, status 1 to 4 spawns the next section one step ahead (status 1 spawns
        // Nencua2), status above 4 starts the boss with looping music, and zero or below calls
        // CheckWin.
        if (lv == 2)
        {
            if (status == 1)
            {
                IGameController.Instance.Nencua2.Spawn();
            }
            else if (status == 2)
            {
                IGameController.Instance.Nencua3.Spawn();
            }
            else if (status == 3)
            {
                IGameController.Instance.Nencua4.Spawn();
            }
            else if (status == 4)
            {
                IGameController.Instance.Nencua5.Spawn();
            }
            else if (status > 4)
            {               
                SoundManagerController.Instance.BackgroundSound.clip = SoundManagerController.Instance.SoundBoss2;
                SoundManagerController.Instance.PlayBackgoundSound(true);
                IGameController.Instance._manboss_bool = true;
                IGameController.Instance.State[1].SetActive(false);
                IGameController.Instance.BossMap2.SetActive(true);
            }
            else
            {
                IGameController.Instance.CheckWin();
            }
        }
        else if (lv == 4)
        {
            // On level 4, status 1 to 7 maps to Cua2 to Cua8, and status above 7 swaps State[3]
            // for BossState4.
            if (status == 1)
            {
                IGameController.Instance.Cua2.Spawn();
            }
            else if (status == 2)
            {
                IGameController.Instance.Cua3.Spawn();
            }
            else if (status == 3)
            {
                IGameController.Instance.Cua4.Spawn();
            }
            else if (status == 4)
            {
                IGameController.Instance.Cua5.Spawn();
            }
            else if (status == 5)
            {
                IGameController.Instance.Cua6.Spawn();
            }
            else if (status == 6)
            {
                IGameController.Instance.Cua7.Spawn();
            }
            else if (status == 7)
            {
                IGameController.Instance.Cua8.Spawn();
            }
            else if (status > 7)
            {
                SoundManagerController.Instance.BackgroundSound.clip = SoundManagerController.Instance.SoundBoss2;
                SoundManagerController.Instance.PlayBackgoundSound(false);
                IGameController.Instance._manboss_bool = true;
                IGameController.Instance.State[3].SetActive(false);
                IGameController.Instance.BossState4.SetActive(true);
            }
            else
            {
                IGameController.Instance.CheckWin();
            }
        }
        // Runs for every level, including levels other than 2 and 4, which spawn nothing here.
        API.HideBanner();
    }
}
