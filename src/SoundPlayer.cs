/*
 * Plays one-shot and looping effects by name, with static state so any code can call PlaySound.
 * Awake indexes every clip in the Sounds resources folder by name. PlaySound plays a clip at the
 * world origin, falling back to a random clip whose name contains the request. A forced sound
 * resumes time and mutes the music until Update's countdown of the clip length runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayer:MonoBehaviour {
    public static bool Enabled = true;
    public static SoundPlayer instance;

    private static Dictionary<string, AudioClip> sounds;
    private static Dictionary<string, AudioSource> soundsLooped;

    private static bool muteMusicMode = false;
    private static float muteMusic = 0f;

    // Use this for initialization
    void Awake () {
        instance = this;
        sounds = new Dictionary<string, AudioClip>();
        soundsLooped = new Dictionary<string, AudioSource>();
        LoadSounds();
	}

    void LoadSounds(){
        foreach (AudioClip currentSound in Resources.LoadAll("Sounds")){
            // Clip names must be unique, because Dictionary.Add throws on a repeated key.
            sounds.Add(currentSound.name, currentSound);    
        }
    }

    void Update()
    {
        if (MusicPlayer.Enabled && muteMusicMode)
        {
            // Time.deltaTime is scaled, so it is 0 while timeScale is 0 and the countdown would
            // never advance; restoring timeScale lets it run. When the countdown ends, time is
            // frozen again and the music unmuted.
            if (Time.deltaTime == 0) //probably paused
                Time.timeScale = 1f;
            if (muteMusic > 0)
                muteMusic -= Time.deltaTime;            
            else
            {
                Time.timeScale = 0f;
                MusicPlayer.Instance.GetComponent<AudioSource>().mute = false;
                muteMusicMode = false;
            }
        }
    }

    /// <summary>
    /// Keeps one AudioSource per name, created on the first call and reused after. Returns true
    /// only when this call started playback.
    /// </summary>
    public bool PlayLoopSound(string name) //return true if changed
    {
        if (Enabled){
            if (!soundsLooped.ContainsKey(name)){
                soundsLooped.Add(name,gameObject.AddComponent<AudioSource>());
                
                soundsLooped[name].clip = sounds[name];
                soundsLooped[name].Play();
                return true;
            }
            else{
                if (!soundsLooped[name].isPlaying){
                    soundsLooped[name].Play();
                    return true;
                }
                else
                    return false;    
            }           
        }
        else
            return false;
    }

    

	public static void PlaySound (string name, bool forced = false) {
		if (Enabled)
		{
		    if (forced){
		        Time.timeScale = 1f;
                muteMusicMode = true;
                muteMusic = sounds[name].length;
                MusicPlayer.Instance.GetComponent<AudioSource>().mute = true;
		    }
		    try{
		        if (!sounds.ContainsKey(name))
		            name = GetRandomSound(name);
		        AudioSource.PlayClipAtPoint(sounds[name],Vector3.zero);		        
		    }
		    catch
		    {
		        Debug.Log("No sound founded");
		    }
		}
	}

    /// <summary>
    /// Case-sensitive substring match. Example: keys hit1, hit2 and shot with request "hit" give 2
    /// matches, and Random.value 0.7 picks index 1, "hit2". With no match the index is -1, which
    /// throws, and PlaySound catches it and logs.
    /// </summary>
    static string GetRandomSound(string name)
    {
        List<string> matchingKeys = new List<string>();
        foreach (KeyValuePair<string, AudioClip> currentSound in sounds){
            if (currentSound.Key.Contains(name))
                matchingKeys.Add(currentSound.Key);  
        }
        return matchingKeys[Mathf.Min((int)(Random.value*matchingKeys.Count), matchingKeys.Count - 1)];
    }
}
