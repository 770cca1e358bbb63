/*
 * On any collision, spawns the explosion prefab just behind the bomb and raised 0.3, plays an
 * explosion sound on the other object, calls its BallView's ShotAway(1) and destroys the bomb.
 */
using UnityEngine;

public class BombItems : BaseItems
{
    //爆炸粒子
    public GameObject m_bombExp;

	// Use this for initialization
	void Start () 
    {
	
	}

    void  OnCollisionEnter(Collision other)
    {
        Instantiate(m_bombExp, transform.position - Vector3.forward + Vector3.up * 0.3f, Quaternion.identity);

        Debug.Log(other.transform.name);
		GameAudioSourceManage.PlayAudio(other.gameObject, "ExploeEffect", false, false, true, 1, "Sounds/");
        other.gameObject.GetComponent<BallView>().ShotAway(1);
        Destroy(gameObject);
    }
}
