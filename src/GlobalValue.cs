/*
 * Holds static game-wide state that every script can read and write. m_gameState starts at
 * GAME_READY; CameraControl sets it to GAME_START, and BuildMaps checks for that state before
 * timing board shakes.
 */
using UnityEngine;

public class GlobalValue
{
    public enum GameState
    {
        GAME_OVER = 0,
        GAME_READY,GAMW_GUIDE,GAME_START,GAME_PLAYING,
        GAME_PAUSE, GAME_END,
    }
    public static bool PC = false;
    public static GameState m_gameState = GameState.GAME_READY;
    public const int TWO_STAGE_DISTANCE = 0;//木板层与击球层的间距
    public static bool CHANGEC = false;
    public static bool CHANGEM = false;

    public static float m_boardZ = 0;//木板z的坐标
    public static bool ONGROUND;
}
