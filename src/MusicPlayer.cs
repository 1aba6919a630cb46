/*
 * Plays clips from the Music resources folder in random order. Start loads them and begins one
 * track; Update starts another random track whenever the AudioSource stops, and stops playback
 * while the static Enabled flag is off.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer:MonoBehaviour {
    public static bool Enabled = true;

    public static MusicPlayer Instance;

    private List<AudioClip> sounds;
    private bool looped = false;


    // Use this for initialization
    void Start () {
        Instance = this;
        sounds = new List<AudioClip>();
		LoadSounds();
        PlayRandomTrack();
	}


    void LoadSounds(){
        foreach (AudioClip track in Resources.LoadAll("Music")){
            sounds.Add(track);
        }
    }

    void Play(int i) {

        if (Enabled){
            try{
                GetComponent<AudioSource>().clip = sounds[i];
                GetComponent<AudioSource>().loop = false;
                GetComponent<AudioSource>().Play();
            }
            catch{}

        }
    }

    void Update(){
        if (!Enabled){
            GetComponent<AudioSource>().Stop();
        }
        else{
            if (!GetComponent<AudioSource>().isPlaying){
                PlayRandomTrack();
            }
        }
    }



    void PlayRandomTrack()
    {
        // Random.value can reach 1, so the index is clamped: with 4 tracks, 1.0 gives 4, clamped
        // to 3. With no tracks the index is -1, and Play's catch absorbs the failure.
        int i = Mathf.Min((int)(Random.value * sounds.Count), sounds.Count - 1);
        Play(i);
    }







}
