/*
 * Defines inspector-set sounds keyed by SoundId and a singleton that plays them. The first
 * SoundManager to Start becomes instance, survives scene loads and, if PlayBackGround is set,
 * starts the Background sound; later ones destroy their GameObject. PlaySound adds a fresh
 * AudioSource for each call and destroys a non-looping one after its clip's length.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[System.Serializable]
public class Sound
{
    public SoundId ID;
    [Range(0f, 1f)]
    public float spatialBlend;
    public AudioRolloffMode audioRolloffMode;
    public AudioClip clip;
    public float DistanceFromListener =1000;
    public float volume = 1f;
    [Space]
    public bool loop;
    public bool playOnAwake;

    [HideInInspector]
    public AudioSource audioSource;


}
    public class SoundManager : MonoBehaviour {
    public static SoundManager instance;
    // Use this for initialization
    public List<Sound> sounds;
    public bool PlayBackGround;
    void Start () {
		if(instance == null)
        {
            instance = this;
          if(PlayBackGround)
            PlaySound(SoundId.Background);
            DontDestroyOnLoad(this);
        }
        else if(instance != this)
        {
            Destroy(this.gameObject);
        }
	}
    // Update is called once per frame
    void Update () {
		
	}
    public void PlaySound(SoundId id )
    {
        // For an unknown id, Find returns null and reading s.clip then throws
        // NullReferenceException.
        Sound s = sounds.Find(sound => sound.ID == id);
        AudioSource sourceS = gameObject.AddComponent<AudioSource>();
        sourceS.clip = s.clip;
        sourceS.loop = s.loop;
        sourceS.volume = s.volume;
        sourceS.playOnAwake = s.playOnAwake;
        sourceS.Play();
        if (!s.loop)
            Destroy(sourceS, s.clip.length);

    }

}
