/*
 * Each frame shakes, drops and destroys boards picked at random, emptying the first list before it
 * touches the second. The shake timer only advances while the game state is GAME_START and fires
 * each time it passes 1.8 seconds. iTween callbacks chain the stages: ShakeRotation calls DropDown
 * on this object with the box, and MoveTo then calls RemoveBox. When the second list is empty it
 * shows the hole and hides the last box instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 游戏地图类
/// </summary>
public class BuildMaps : MonoBehaviour {

    
    

    public BallMotorC ball_C;
    
    private float m_time;//记录木板抖动的时间

    private Transform m_currentBox;
    private int rand = 0;
    public List<Transform> m_listBoxs1 = new List<Transform>();//保存奇数的木板（下面没有木板）
    public List<Transform> m_listBoxs2 = new List<Transform>();//保存偶数层的木板（静止不抖动）
    public GameObject m_lastBox;
    public GameObject m_hole;
	// Use this for initialization
	void Start () {
        ball_C = FindObjectOfType(typeof(BallMotorC)) as BallMotorC;
        
	}

    /// <summary>
    /// 木板抖动
    /// </summary>
    public void ShakeBox()
    {

        // This check comes before everything else, so once the second list is empty no new shake
        // starts, even if boxes remain in the first list, and the hole is set active again every
        // frame.
        if (m_listBoxs2.Count == 0)
        {
            m_hole.SetActive(true);
            m_lastBox.SetActive(false);
            return;
        }


        if(GlobalValue.m_gameState == GlobalValue.GameState.GAME_START)
        {
            m_time += Time.deltaTime;
        }


        //每隔1.8s执行一次木板抖动
        if(m_time > 1.8f)
        {
            
            // Setting the timer to 0 throws away the overshoot, so shakes start at least 1.8 s
            // apart and drift later over time.
            m_time = 0;
            if (m_listBoxs1.Count > 0)
            {
                rand = UnityEngine.Random.Range(0, m_listBoxs1.Count);

                Transform box = m_listBoxs1[rand];///创建一个新的变量来存储随机游戏物体, 好让oncompleteparams 能正确的传递参数
                iTween.ShakeRotation(box.gameObject, iTween.Hash("x", 10, "time", 0.8f, "oncomplete", "DropDown", "oncompleteparams", box, "oncompletetarget", this.gameObject));
                // The box is removed as soon as its shake starts, so it cannot be picked again
                // while its animation is still running.
                m_listBoxs1.Remove(box);
            }
            else
            {
                rand = UnityEngine.Random.Range(0, m_listBoxs2.Count);

                Transform box = m_listBoxs2[rand];///创建一个新的变量来存储随机游戏物体, 好让oncompleteparams 能正确的传递参数
                iTween.ShakeRotation(box.gameObject, iTween.Hash("x", 10, "time", 0.8f, "oncomplete", "DropDown", "oncompleteparams", box, "oncompletetarget", this.gameObject));
                m_listBoxs2.Remove(box);
            }
        }
    }
    //木板下坠
    public void DropDown(Transform box)
    {
        Debug.Log("sssss");
        iTween.MoveTo(box.gameObject, iTween.Hash("y", box.transform.localPosition.y - 4, "time", 2, "oncomplete", "RemoveBox", "oncompleteparams", box, "oncompletetarget", this.gameObject));
    }
    public void RemoveBox(Transform box)
    {
        Debug.Log("rrrr");
        Destroy(box.gameObject);
    }

    void Update()
    {
        ShakeBox();
    }
}
