using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 读取数字
/// </summary>
public class DrawNumber : MonoBehaviour
{

    static Hashtable m_Hash = new Hashtable();



    /// <summary>
    /// 清空时调用
    /// </summary>
    public static void ClearHash()
    {
       
    }
    /// <summary>
    /// 弄清楚数字
    /// </summary>
    /// <param name="_num">数字</param>
    /// <param name="_transformNumber">挂载实现了数字的gameObject</param>
    public static void SetNumber(int _num, Transform _transformNumber)
    {
        
    }

    public static List<int> CalculateNumber(int num)
    {
        List<int> list = new List<int>();

        return list;
    }
}
