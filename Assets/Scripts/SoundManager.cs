/*
 * Plays named background music and sound effects. addBGM and addSE each create a GameObject kept
 * across scenes, with an AudioSource whose clip is loaded from Resources, and store the object,
 * source and clip under the given name. The other methods look sounds up by that name. Volume
 * setters apply to every registered source, and mute sets sources to 0 while keeping the stored
 * volumes so unmuting restores them.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class SoundManager : SingletonMonoBehaviour<SoundManager> {
	private float VolumeBGM = 1f;
	private float VolumeSE = 1f;

	//ゲームオブジェクトリスト、AudioSourceリスト、AudioClip名列指名リスト（辞書）
	private Dictionary<string, GameObject> SoundObjectList = new Dictionary<string, GameObject>();
	private Dictionary<string, AudioSource> BGMSourceList = new Dictionary<string, AudioSource>();
    private Dictionary<string, AudioSource> SESourceList = new Dictionary<string, AudioSource>();
    private Dictionary<string, AudioClip> BGMClipList = new Dictionary<string, AudioClip>();
    private Dictionary<string, AudioClip> SEClipList = new Dictionary<string, AudioClip>();
	
	private bool muteToggleFlag;
	
	void Awake() {
		if(CheckInstance()) DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	//-----------BGMメソッド
	public int addBGM (String resourceName, String name) {
		//ゲームオブジェクトを作る
		GameObject newobj = new GameObject(name);
		DontDestroyOnLoad(newobj);
		// SoundObjectList is shared by BGM and SE, so a name must be unique across both;
		// Dictionary.Add throws ArgumentException on a duplicate.
		SoundObjectList.Add(name, newobj);

		//オーディオソースを作る
		AudioSource source = newobj.AddComponent<AudioSource>();
		BGMSourceList.Add(name, source);

		//AudioClipを作る
		AudioClip clip = (AudioClip)Resources.Load(resourceName);
		BGMClipList.Add(name, clip);
		source.clip = clip;
		// A sound added while muted starts silent; setMuteVolume(false) or a toggle later gives it
		// the stored volume.
		if(muteToggleFlag)
		{
			source.volume = 0;
		}
		else
		{
			source.volume = VolumeBGM;		//ボリューム
		}
		
		// Returns the number of registered BGM clips minus one.
		return BGMClipList.Count -1;
	}
	
	public int removeBGM (string name) {
		BGMClipList.Remove(name);
		BGMSourceList.Remove(name);
		// Throws KeyNotFoundException for an unregistered name, after the two Remove calls above
		// have already returned false.
		Destroy(SoundObjectList[name]);
		SoundObjectList.Remove(name);
		return BGMClipList.Count -1;
	}
	
	public void playBGM (string name) {
		// Unknown names throw KeyNotFoundException, as with the other lookups by name.
		BGMSourceList[name].Play();
	}
	
	public void stopBGM(string name) {
		BGMSourceList[name].Stop();
	}
	
	public float BGMLength(string name) {
		return BGMClipList[name].length;
	}
	
	public void setLoopBGM(string name, Boolean v) {
		BGMSourceList[name].loop = v;
	}
	
	//-----------SEメソッド
	public int addSE (String resourceName, String name) {
		//ゲームオブジェクトを作る
		GameObject newobj = new GameObject(name);
		DontDestroyOnLoad(newobj);
		SoundObjectList.Add(name, newobj);

		//オーディオソースを作る
		AudioSource source = newobj.AddComponent<AudioSource>();
		SESourceList.Add(name, source);

		//AudioClipを作る
		AudioClip clip = (AudioClip)Resources.Load(resourceName);
		SEClipList.Add(name, clip);
		source.clip = clip;
		if(muteToggleFlag)
		{
			source.volume = 0;
		}
		else
		{
			source.volume = VolumeSE;		//ボリューム
		}
		
		return SEClipList.Count -1;
	}
	
	public int removeSE (string name) {
		SEClipList.Remove(name);
		SESourceList.Remove(name);
		Destroy(SoundObjectList[name]);
		SoundObjectList.Remove(name);
		return SEClipList.Count -1;
	}
	
	public void playSE (string name) {
		SESourceList[name].Play();
	}
	
	public void stopSE(string name) {
		SESourceList[name].Stop();
	}
	
	public float SELength(string name) {
		return SEClipList[name].length;
	}
	
	public void setLoopSE(string name, Boolean v) {
		SESourceList[name].loop = v;
	}

	//-----------音量メソッド
	public void setVolumeBGM(float v) {
		// Applies to every BGM source at once, even while muted, and leaves muteToggleFlag
		// unchanged.
		VolumeBGM = v;
		foreach (KeyValuePair<string, AudioSource> kvp in BGMSourceList) {
		    kvp.Value.volume = v;
		}
	}
	public void setMuteVolumeBGM() {
		// Silences sources without touching VolumeBGM, which muteToggleVolume and setMuteVolume
		// restore from.
		foreach (KeyValuePair<string, AudioSource> kvp in BGMSourceList) {
		    kvp.Value.volume = 0;
		}
	}
	
	public void setVolumeSE(float v) {
		VolumeSE = v;
		foreach (KeyValuePair<string, AudioSource> kvp in SESourceList) {
		    kvp.Value.volume = v;
		}
	}
	public void setMuteVolumeSE() {
		foreach (KeyValuePair<string, AudioSource> kvp in SESourceList) {
		    kvp.Value.volume = 0;
		}
	}
	
	public void muteToggleVolume() {
		if(muteToggleFlag)
		{
			setVolumeBGM(VolumeBGM);
			setVolumeSE(VolumeSE);
			muteToggleFlag = false;
		}else{
			setMuteVolumeBGM();
			setMuteVolumeSE();
			muteToggleFlag = true;
		}
	}
	public void setMuteVolume(bool flag) {
		if(flag)
		{
			setMuteVolumeBGM();
			setMuteVolumeSE();
			muteToggleFlag = true;
		}else{
			setVolumeBGM(VolumeBGM);
			setVolumeSE(VolumeSE);
			muteToggleFlag = false;
		}
	}
	public bool mute{
		get{ return muteToggleFlag; }
	}
}
