/// <summary>
/// 事件管理类
/// </summary>
/// 事件的添加，事件的发布
/// 

using UnityEngine;


/// <summary>
/// A single shared instance holds four event channels that differ only in how many arguments they
/// carry. Publishers call the matching OnSendMessage method, and each subscribed handler runs
/// synchronously, in the order it was added.
/// </summary>
public class EventManage
{

    public enum MessageType
    {
        /// <summary>
        /// Values count up from 0 in declaration order. CALCULATE and FALL_BALL share a line but
        /// are two separate members.
        /// </summary>
        SCORE_CHANGE = 0,
        TIME_CHANGE,

        ADD_TIME,
        STATE_CHANG,
        LEVEL_CHANGE,
        NEXT_STAGE,
        ADD_BALL,
        REMOVE_BALL,
        ADD_BOARD,
        ROTATION_BY_SELF,
        CALCULATE, FALL_BALL,
        REMOVE_BOARD,
        SELECT_STAGE,
        SELECT_LEVEL,
        GET_FRUIT,
        TIME_UP
    }
    public static EventManage m_instance;

    public delegate void CallBack();
    public delegate void CallBack1<T>(T arg1);
    public delegate void CallBack2<T, U>(T arg1, U arg2);
    public delegate void CallBack3<T, U, V>(T arg1, U arg2, V arg3);

    public event CallBack SendMessage0;
    public event CallBack1<System.Object> SendMessage1;
    public event CallBack2<System.Object, System.Object> SendMessage2;
    public event CallBack3<System.Object, System.Object, System.Object> SendMessage3;


    /// <summary>
    /// The instance is created on the first call, and every later call returns that same object.
    /// </summary>
    public static EventManage Instance()
    {
        if (m_instance == null)
        {
            m_instance = new EventManage();
        }
        return m_instance;
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    public void OnSendMessage0()
    {
        // Raising an event that has no subscribers throws NullReferenceException, so a channel
        // needs at least one handler before its OnSendMessage method is called.
        SendMessage0();
    }
    public void OnSendMessage1<T>(T arg1)
    {
        // The argument is boxed to object, so handlers get it untyped and must cast it back. For
        // example, a MessageType arrives as a boxed enum.
        SendMessage1(arg1);
    }
    public void OnSendMessage2<T, U>(T arg1, U arg2)
    {
        SendMessage2(arg1, arg2);
    }
    public void OnSendMessage3<T, U, V>(T arg1, U arg2, V arg3)
    {
        SendMessage3(arg1, arg2, arg3);
    }
}
