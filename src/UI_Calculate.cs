/*
 * Manages the end-of-stage result panel. ShowCalculate activates the panel and shows either the
 * success group or the fail group. On success it also increments the clear count and starts
 * PlayAnimation, which scales in the time display and the reward objects and reveals a new-record
 * badge after one second. HideCalculate deactivates the panel and resets the children of the
 * success group, so the next showing starts at normal scale.
 */
using UnityEngine;
using System.Collections;

public class UI_Calculate : MonoBehaviour {
	
	public GameObject go_success;
	public GameObject go_fail;
	public GameObject go_next;
	public GameObject[] m_fruits;
	public GameObject[] m_animationObject;
	public GameObject m_time;
	public GameObject m_newRecord;
	
	// Use this for initialization
	void Start () 
	{	
		
	}
	
	public void SetFruits(int[] getFruits)
	{
		for(int i=0; i < m_fruits.Length; i++){
			// getFruits must be at least as long as m_fruits. A zero entry hides that fruit and
			// any other value shows it.
			if(getFruits[i] == 0){
				m_fruits[i].SetActive(false);
			}
			else{
				m_fruits[i].SetActive(true);
			}
		}
	}
	
	public void ShowCalculate(bool _isSuccess){
		this.gameObject.SetActive(true);
		if(_isSuccess){
			GameAudioSourceManage.PlayAudio(this.gameObject, "succee", false, false, false, 1, "Sounds/");
			go_success.SetActive(true);
			go_fail.SetActive(false);
			UIGlobalValue.ClearNumber++;
			Debug.Log(UIGlobalValue.ClearNumber+"UIGlobalValue.ClearNumber");
			StartCoroutine(PlayAnimation());
		}
		else{
			go_success.SetActive(false);
			go_fail.SetActive(true);
		}
	}
	
	public void HideCalculate(){
		this.gameObject.SetActive(false);
		ResetChildScale();
	}
	
	public void NotAllowNext(bool _isNext){
		go_next.SetActive(_isNext);
	}
	
	private void ResetChildScale(){
		foreach(Transform child in go_success.transform){
			if(child.name.Equals("Label_Time")){
				// Label_Time's resting scale is 0.9 rather than 1.
				child.localScale = new Vector3(0.9f, 0.9f, 1);
			}
			else{
				child.localScale = new Vector3(1, 1, 1);
			}
			// Removes any leftover iTween component so an unfinished scale tween does not resume
			// the next time the panel is shown.
			if(child.GetComponent("iTween") != null){
				Destroy(child.GetComponent("iTween"));
			}
		}
	}
	
	private IEnumerator PlayAnimation(){
		Debug.Log(888888888888+"");
		m_newRecord.SetActive(false);
		m_newRecord.transform.FindChild("Sprite").GetComponent<UISpriteAnimation>().Reset();
		iTween.ScaleFrom(m_time, iTween.Hash("x", 5.0f, "y", 5.0f, "time", 0.2f, "easetype", iTween.EaseType.easeOutExpo));
		for(int i = 0; i < m_animationObject.Length; i++){
			// Staggers the start times at 0.5, 0.6, 0.7 s and so on. Each object grows from 0.1
			// back to its current scale.
			iTween.ScaleFrom(m_animationObject[i], iTween.Hash("x", 0.1f, "y", 0.1f, "islocal", true, "time", 1.0f, "delay", 0.5f + (i * 0.1f), "easetype", iTween.EaseType.easeOutElastic));
		}
		// Waits one second before checking for a new record, so the badge appears after the other
		// animations.
		yield return new WaitForSeconds(1.0f);
		if(UIGlobalValue.m_newRecord){
			m_newRecord.SetActive(true);
			iTween.ScaleFrom(m_newRecord, iTween.Hash("x", 5.0f, "y", 5.0f, "time", 0.2f, "easetype", iTween.EaseType.easeOutExpo));
		}
	}
}
