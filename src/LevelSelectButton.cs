/*
 * A level button. Start reads the level number from the object's name. A click, unless the button
 * is locked, refreshes the UI_System panel and broadcasts SELECT_LEVEL with that number. The
 * IsLock setter shows the lock overlay, or hides it and fills the fruit-count label.
 */
using UnityEngine;

public class LevelSelectButton : MonoBehaviour
{

    public int levelNumber = 1;
    public bool m_isLock = false;
    public Transform lockButton;
    public UILabel m_labelLevelFruitNumber;
    private UI_System m_sysUI;

	void Start ()
    {
        m_sysUI = FindObjectOfType(typeof(UI_System)) as UI_System;
        // Reads characters 12 and 13 of the name: "07" there gives 7. A name shorter than 14
        // characters, or non-digits in those places, throws.
        levelNumber = int.Parse(transform.name.Substring(12, 2));
        Debug.Log(levelNumber);
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnClick()
    {
        if (m_isLock)
        {
            return;
        }

        m_sysUI.UpdateFielPanel();
        EventManage.Instance().OnSendMessage2<EventManage.MessageType, int>(EventManage.MessageType.SELECT_LEVEL, levelNumber);
    }

    public bool IsLock
    {
        get { return m_isLock; }
        set
        {
            m_isLock = value;
            if (m_isLock)
            {
                lockButton.gameObject.SetActive(true);
            }
            else
            {
                lockButton.gameObject.SetActive(false);
                m_labelLevelFruitNumber.text = UIGlobalValue.GetLevelFruitsNumber(levelNumber).ToString();
       
            }
        }
    }
}
