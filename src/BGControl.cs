/*
 * Caches its own transform, computes a per-move step from its vertical scale, and subscribes
 * MoveToNextStage, whose body is empty, to the one-argument channel of EventManage.
 */
using System;
using UnityEngine;
/// <summary>
/// 板子下移
/// </summary>
/// 此处控制球场运动路线
public class BGControl : MonoBehaviour
{


    private Transform m_transform;
    private int m_nDistance;//一次移动的距离

    void Start()
    {
        m_transform = transform;
        // The cast applies before the division, so this is integer division truncating toward
        // zero: a y scale of 1725.5 gives (int)1005.5 = 1005, then 1005 / 10 = 100.
        m_nDistance = (int)(m_transform.localScale.y - 720) / 10;// 一次移动的距离
        EventManage.Instance().SendMessage1 += MoveToNextStage;

    }
    private void MoveToNextStage(System.Object _messageType)
    {
    }
}
