/*
 * Spins its object to 1080 degrees about z over 1.2 s with an exponential ease, then has iTween
 * call SetAddScore on m_target when the spin completes.
 */
using UnityEngine;

public class StarAnimation : MonoBehaviour {

	public GameObject m_target;
	private Transform m_transform;
	
	void Start () 
	{
		m_transform = transform;
	}

	public void StartAnimation(Vector3 _targetPosition){
		// Cached here as well because StartAnimation may be called before Start has run.
		this.m_transform = transform;
		iTween.RotateTo(this.m_transform.gameObject, iTween.Hash(
				"z", 1080,
				"time", 1.2f,
				"easetype", iTween.EaseType.easeInOutExpo,
				"onComplete", "SetAddScore",
				"onCompleteTarget", m_target
            ));
	}
	
	private void DestoryThis(){
		Destroy(this.gameObject);
	}
}
