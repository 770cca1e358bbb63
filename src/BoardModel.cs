using UnityEngine;

public class BoardModel
{
    /// <summary>
    /// 
    /// 0，面积被遮挡面积小于1/3
    ///
    /// 1，gameobject向左）
    ///
    /// 2，gameobject向内）
    /// 
    /// 3，gameobject 向右）
    /// 
    /// </summary>
    public int angleDirection;///记录gameobject的方向
    public bool m_isRotationBySelf;///是否可以自己旋转
    public bool m_isRotationOneTime;///记录木板自己是否旋转过
    public float m_fRandRotation;
    /// <summary>
    /// 木板当前的欧拉角度
    /// </summary>
    public float m_fCurrentAngle;

    ///调整映射方向
    public int m_direction = 1;///1,正，2，反
    /// <summary>
    /// 平衡好度  用来随机机关开合的角度
    /// </summary>
    public int m_nRandAngle = 180;
    /// <summary>
    /// 木板转动的次数
    /// </summary>
    public int m_nCount;
    /// <summary>
    /// 木板的当前角度
    /// </summary>
    public Quaternion m_qEulerAngles = Quaternion.identity;
    /// <summary>
    /// 开 关 游戏时的位置
    /// </summary>
    public Vector3 m_v3Position = Vector3.one;
    /// <summary>
    /// 木板的层次
    /// </summary>
    public int m_nStageNumber = 1;


    public void Reset(int _stageNumber)
    {
        m_qEulerAngles = Quaternion.identity;
        m_direction = 1;
        m_nCount = 0;
        m_nStageNumber = _stageNumber;
    }
    /// <summary>
    /// 弄清楚木板当前的状态
    /// </summary>
    public void SetAngleDirection()
    {
        Debug.Log(m_qEulerAngles.eulerAngles.y);
        if (Mathf.Approximately(m_qEulerAngles.eulerAngles.y, 90f))
        {
            angleDirection = 1;
        }
        else if (Mathf.Approximately(m_qEulerAngles.eulerAngles.y, 180))
        {
            angleDirection = 2;
        }
        else if (Mathf.Approximately(m_qEulerAngles.eulerAngles.y, 270))
        {
            angleDirection = 3;
        }
        else
        {
            angleDirection = 0;
        }
    }
}
