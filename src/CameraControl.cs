/*
 * Start caches the main camera and a Game1 component from the same object. The other methods are
 * empty, except CanControl, which sets the shared game state to GAME_START. That is the state in
 * which BuildMaps advances its shake timer.
 */
using System;
using UnityEngine;

/// <summary>
/// 平滑相机
/// </summary>
/// 此处控制相机的运动；
public class CameraControl : MonoBehaviour
{

    private Camera m_mainCamera;
    

    private Game1 mainGame;

    private Vector3 rotationPoint = new Vector3(-0.14f,1.05f,-2.71f);
    private float speed = 1f;

    private float lastPositionX;
    private float nowPositionX;

    private bool isDrag = false;


    void Start()
    {

        m_mainCamera = Camera.main;
        mainGame = gameObject.GetComponent<Game1>();
    }

    private void MoveToNextStage(System.Object _messageType)
    {
       

    }


    private void CanControl()
    {
        GlobalValue.m_gameState = GlobalValue.GameState.GAME_START;
    }

    void Update()
    {

        


    }
}
