/*
 * Plays clips loaded from Resources on an AudioSource on a given object, adding one if it has
 * none, and keeps one static reference to the source used by the most recent PlayAudio call.
 * SetAudioVolume and StopPlayAudio act only on that last source, so every PlayAudio on another
 * object moves their target, while m_volume persists and scales each later start.
 */
using UnityEngine;

public static class GameAudioSourceManage{  
	/// <summary>
	/// Replaced on every PlayAudio call and null until the first one.
	/// </summary>
	private static AudioSource mAudioSource;  
	public static float m_volume = 1;
	/// <summary>  
	/// 设置播放的声音  
	/// </summary>  
	/// <param name="volume">音量</param>  
	public static void SetAudioVolume(float _volume){
		m_volume = _volume;
		if(mAudioSource != null){
			mAudioSource.volume = m_volume;
		}
	}
	
	/// <summary>  
	/// 设置一个物体的音效  
	/// </summary>  
	/// <param name="obj">游戏物体</param>  
	/// <param name="backgroundSourceName">背景音乐源ResourcesPath/Sounds</param>  
	/// <param name="LoopPlay">是否循环播放</param>  
	public static void PlayAudio(GameObject obj,string backgroundSourceName,bool loopPlay = true,bool awakeFlag = true,bool isPlayOne = false,float _volume = 1 ,string url = "Sounds/"){
		
		mAudioSource = obj.gameObject.GetComponent<AudioSource>();  
		if(mAudioSource == null){
			mAudioSource = obj.gameObject.AddComponent("AudioSource") as AudioSource;  
		}
		
		if (loopPlay) {
			mAudioSource.audio.loop = true;  
		} else {
			mAudioSource.audio.loop = false;  
		}
		if (awakeFlag) {
			mAudioSource.audio.playOnAwake = true;  
			mAudioSource.audio.volume = 0.5f;
		} else {
			mAudioSource.audio.playOnAwake = false;  
		}
		// The path is url plus the name, so the default "Sounds/" with "BG" loads "Sounds/BG"; if
		// no clip loads, the clip and playback stay unchanged.
		AudioClip clip = Resources.Load(url+backgroundSourceName) as AudioClip;   
		if (mAudioSource && clip) {
			mAudioSource.audio.clip = clip;  
			// Checked after the clip is assigned, so the clip is started and the volume recomputed
			// only when the source was idle.
			if(!mAudioSource.audio.isPlaying){
				if (isPlayOne) {
					mAudioSource.audio.PlayOneShot(clip);
				} else {
					mAudioSource.audio.Play();
				}
				mAudioSource.audio.volume = m_volume * _volume;
			}  
		}  
	}
	
	public static void StopPlayAudio()  {  
		if (mAudioSource && mAudioSource.audio.isPlaying)  {  
			mAudioSource.audio.Stop();  
		}  
	}
}
