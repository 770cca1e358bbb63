/*
 * Types out a story one letter at a time, once per story key, while the stage panel is hidden and
 * the background music is muted. next restores both, and after the second story it returns the
 * system UI to the title screen.
 */
using UnityEngine;
using System.Collections;

public class UI_TypeText : MonoBehaviour {
	public UILabel label;
	public GameObject button_next;
	public GameObject gunhema;
	public GameObject panel_StageSelect;
	public UI_System m_sysUI;
	public GameObject bgmusic;
	private string word;
	private  string text1 = "马达加斯加的动物们去旅游啦!它们坐上了牛航客机,然后......";
	private  string text2 = "经过重重艰辛,动物们终于滚粗南极,坐上了回家的客机,当它们舒服地在飞机上熟睡时,耳边响起了亲切的声音:欢迎乘坐牛航客机,然后......";
	public float letterPause = 0.2f;

	
	void Start () {

	}

	void Update () {
		
	}

	public void next() {
		
		bgmusic.GetComponent<AudioSource>().volume = 1;
		GameAudioSourceManage.PlayAudio(m_sysUI.gameObject, "ButtonEffect",false,false ,true);
		button_next.SetActive(false);
		gameObject.SetActive(false);
		gunhema.SetActive(true);
		panel_StageSelect.SetActive(true);
		// word equals text2 only after story 2; BackStageSelect and then BackLevelSelect return to
		// the title screen.
		if(word == text2)
		{
			m_sysUI.BackStageSelect();
			m_sysUI.BackLevelSelect();
		}
		
	}

	public void TypeStory(int _i)
	{
		// The "story" plus number flag lets each story play only once and is cleared as soon as
		// typing starts.
		if(UIGlobalValue.GetOnlyone("story"+_i).Equals("true"))
		{
		bgmusic.GetComponent<AudioSource>().volume = 0;
		if(_i == 1)
			word = text1;
		else
			word = text2;
		label.text = string.Empty;
		panel_StageSelect.SetActive(false);
		gunhema.SetActive(false);
		gameObject.SetActive(true);
		StartCoroutine("TypeText");
		UIGlobalValue.SetOnlyone("story"+_i,"false");
		}
	}

	IEnumerator TypeText() {

		yield return new WaitForSeconds(.8f);

		foreach (char letter in word.ToCharArray()) {
			label.text += letter;
			// Each letter plays a one-shot sound, which makes this object the shared audio source.
			GameAudioSourceManage.PlayAudio(gameObject, "de",false,false,true);
			yield return new WaitForSeconds(letterPause);
		}
		button_next.SetActive(true);
		Debug.Log("finish");

	}

}
