/*
 * A pickup that reacts only to triggers from three specific clone names. It broadcasts GET_FRUIT
 * with kinds, changes the BallView's scale by one step and destroys itself.
 */
using UnityEngine;

public class FruitItems : BaseItems
{
    public enum FruitAttribute
    {
        CHANGE_BIG,
        CHANGE_SMALL
    }

    public FruitAttribute mFruitAttribute;
    public int kinds = 1;  //1表示苹果，2表示香蕉
	// Use this for initialization
	void Start () 
    {
	
	}


    void OnTriggerEnter(Collider other)
    {
        // Any other collider is ignored, and the fruit stays.
        if (!other.gameObject.name.Equals("he ma(Clone)") && !other.gameObject.name.Equals("ban ma(Clone)") && !other.gameObject.name.Equals("lu(Clone)"))
        {
            return;
        }

        EventManage.Instance().OnSendMessage2<EventManage.MessageType, int>(EventManage.MessageType.GET_FRUIT, kinds);
        Debug.Log(other.transform.name);
        other.gameObject.GetComponent<BallView>().ChangeScale(GetChangeOffset());
        Destroy(gameObject);
    }

    /// <summary>
    /// Maps the attribute to a scale step: CHANGE_BIG gives +1, CHANGE_SMALL gives -1, and any
    /// other value gives 0.
    /// </summary>
    float GetChangeOffset()
    {
        float scale = 0f;
        switch (mFruitAttribute)
        {
            case FruitAttribute.CHANGE_BIG:
                scale = 1f;
                break;

            case FruitAttribute.CHANGE_SMALL:
                scale = -1f;
                break;
            default:
                break;

        }
        return scale;
    }
	
}
