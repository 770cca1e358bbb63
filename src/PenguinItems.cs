/*
 * On a trigger contact with a BallView, calls ShotAway(2) when GetScale() returns 4. Otherwise it
 * plays the "Hit" sound on itself and calls ShotAway(1). Other colliders are only logged.
 */
using UnityEngine;

public class PenguinItems : BaseItems
{
    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.transform.name);
        if (other.gameObject.GetComponent<BallView>() != null)
        {
            if (other.gameObject.GetComponent<BallView>().GetScale() == 4)
            {
                other.gameObject.GetComponent<BallView>().ShotAway(2);  
            }
            else
            {
                other.gameObject.GetComponent<BallView>().ShotAway(1);
				GameAudioSourceManage.PlayAudio(gameObject, "Hit", false, false, true, 1, "Sounds/");
            }
        }
    }
}
