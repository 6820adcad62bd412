/*
 * Makes the camera follow the player forward only. On most levels it snaps to the player's x when
 * the player gets ahead of it. On level 3 it climbs to the player's y instead. In both cases it
 * stops once it passes a per-level end marker taken from CameraEndMove. It does nothing while the
 * game controller's CameraPause is set, when there is no player or the player is inactive, and on
 * levels 2 and 4.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraMove : MonoBehaviour
{
    /// <summary>
    /// This static reference is set in Awake, so a second instance would overwrite it.
    /// </summary>
    public static CameraMove Ins;
    public List<Transform> CameraEndMove;
    [Header("Map infor")]
    Vector3 camerapost;
    void Awake()
    {
        Ins = this;
    }

    void Update()
    {
        camerapost = transform.position;
        if (IGameController.Instance.CameraPause)
        {
            return;
        }
        if (IPlayerController.Instance == null)
        {
            return;
        }
        if (!IPlayerController.Instance.gameObject.activeInHierarchy)
        {
            return;
        }
        if (IGameController.Instance.level == 2 || IGameController.Instance.level == 4)
        {
            return;
        }
        // Level 1 uses marker 0, level 3 uses marker 1, and levels 5 to 8 use markers 2 to 5, so
        // the list needs at least six entries for level 8.
        if (IGameController.Instance.level == 1)
        {
            if (camerapost.x > CameraEndMove[0].position.x)
            {
                return;
            }
        }
        else if (IGameController.Instance.level == 5)
        {
            if (camerapost.x > CameraEndMove[2].position.x)
            {
                return;
            }
        }
        else if (IGameController.Instance.level == 6)
        {
            if (camerapost.x > CameraEndMove[3].position.x)
            {
                return;
            }
        }
        else if (IGameController.Instance.level == 7)
        {
            if (camerapost.x > CameraEndMove[4].position.x)
            {
                return;
            }
        }
        else if (IGameController.Instance.level == 8)
        {
            if (camerapost.x > CameraEndMove[5].position.x)
            {
                return;
            }
        }
        if (IGameController.Instance.level != 3)
        {
            // The camera never moves back: if the player is at or behind the camera's x, the
            // camera keeps its position.
            if (camerapost.x >= IPlayerController.Instance.transform.position.x)
            {
                return;
            }
            transform.position = new Vector3(IPlayerController.Instance.transform.position.x, camerapost.y, camerapost.z);

        }
        else
        {
            if (camerapost.y >= CameraEndMove[1].position.y)
            {
                return;
            }
            // The camera only moves up to meet the player and never follows them down.
            if (camerapost.y < IPlayerController.Instance.transform.position.y)
            {
                transform.position = new Vector3(camerapost.x, IPlayerController.Instance.transform.position.y, camerapost.z);
            }

        }
    }
}
