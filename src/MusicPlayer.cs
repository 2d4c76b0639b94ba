/*
 * Plays background music and sound effects through two persistent audio sources held in static
 * fields, so any code can call the static methods without holding a reference. Init must run
 * before any play call. It creates a listener, a music source and a sound source, and attaches a
 * MusicPlayer component to the sound object only to host coroutines. Clips requested by name are
 * loaded from Resources once and kept in a shared dictionary. MusicOn and SoundOn are checked only
 * when playback starts, so changing them does not stop anything already playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicPlayer : MonoBehaviour {
	public static string resource_path = "Sounds/";
	private static AudioListener audio_listener;
	private static AudioSource music_audio;
	private static AudioSource sound_audio;
	private static MusicPlayer coroutine_host;
	private static bool _music_on;
	private static bool _sound_on;
	
	//音声オブジェのキャッシュ用リソース
	private static Dictionary<string, AudioClip> clip_cashes = new Dictionary<string, AudioClip>();
	
	//用意するオブジェクト
	//音楽用AudioSourceのゲームオブジェクト
	//効果音用AudioSourceのゲームオブジェクト
	public static void Init(){
		//最初にInitで非破棄オブジェクトを用意。	
		_music_on = true;
		_sound_on = true;
		// The listener is created before the sources because CreateAudioSource reads its position.
		if(audio_listener == null) audio_listener = CreateAudioListener();
		if(music_audio == null) music_audio = CreateAudioSource("MusicAudio");
		if(sound_audio == null) sound_audio = CreateAudioSource("SoundAudio");
		if(coroutine_host == null) coroutine_host = sound_audio.gameObject.AddComponent<MusicPlayer>();
	}
	
	public static bool MusicOn{
		set{
			_music_on = value;
		}
		get{
			return _music_on;
		}
	}
	
	public static bool SoundOn{
		set{
			_sound_on = value;
		}
		get{
			return _sound_on;
		}
	}

	//音楽再生
	public static void PlayMusic(string resource_name, bool loop = true){
		AudioClip clip = null;
		try{
			// A missing key throws, and the catch loads the clip from resource_path plus the name
			// and caches it, so a later request for the same name skips the load.
			clip = clip_cashes[resource_name];
		}catch(KeyNotFoundException e){
			Debug.Log(e.Message + "...." + "Add to cash!" + resource_name);
			clip = Resources.Load(resource_path + resource_name)  as AudioClip;
			clip_cashes.Add(resource_name, clip);
		}

		PlayMusic(clip, loop);
	}
	
	public static void PlayMusic(AudioClip clip, bool loop = true){
		// With music off, only the loop flag changes and the current clip is left as it was.
		music_audio.loop = loop;
		if(MusicOn){
			//再生されていない、音源が違うの場合、スイッチします
			if(!music_audio.isPlaying || !music_audio.clip.name.Equals(clip.name)){
				music_audio.clip = clip;
				music_audio.Play();
			}
		}
	}
	
	public static void StopMusic(){
		if(music_audio.isPlaying){
			music_audio.Stop();
		}
	}
	
	public static void ReplayMusic(){
		if(MusicOn){
			music_audio.Play();
		}
	}
	
	public static void ClearMusicClip(){
		music_audio.clip = null;
		music_audio.loop = false;
	}
	
	public static void PlaySound(string resource_name){
		AudioClip clip = null;
		try{
			clip = clip_cashes[resource_name];
		}catch(KeyNotFoundException e){
			Debug.Log(e.Message + "...." + "Add to cash! " + resource_name);
			clip = Resources.Load(resource_path + resource_name)  as AudioClip;
			clip_cashes.Add(resource_name, clip);
		}
		
		PlaySound(clip);
	}
	
	public static void PlaySound(AudioClip clip){				
		if(SoundOn){
			//新しいSEを再生
			sound_audio.clip = clip;
			sound_audio.Play();
		}
	}

	public static void PlaySound(AudioClip clip, int play_count, float duration){
		if(SoundOn){
			coroutine_host.StartCoroutine(_PlaySound(clip, play_count, duration));
		}
	}

	/// <summary>
	/// For example, 3 plays with a duration of 0.2 start at 0, 0.2 and 0.4 seconds, and each play
	/// checks SoundOn again.
	/// </summary>
	private static IEnumerator _PlaySound(AudioClip clip, int play_count, float duration){
		for(int i = 0; i < play_count; i++){
			PlaySound(clip);
			yield return new WaitForSeconds(duration);
		}
	}
	
	public static void StopSound(){
		if(sound_audio.isPlaying){
			sound_audio.Stop();
		}
	}
	
	//オブジェクト生成
	private static AudioListener CreateAudioListener(){
		GameObject audio_listener = new GameObject("AudioListener");
		DontDestroyOnLoad(audio_listener);
		return audio_listener.AddComponent<AudioListener>();
	}
	
	private static AudioSource CreateAudioSource(string name){
		GameObject audio_source = new GameObject(name);
		audio_source.transform.position = new Vector3(0, 0, audio_listener.transform.position.z);
		DontDestroyOnLoad(audio_source);
		return audio_source.AddComponent<AudioSource>();
	}
}
