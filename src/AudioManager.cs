/*
 * Plays, stops, mutes and fades sounds looked up by name. Awake gives each entry of sounds its own
 * AudioSource with that entry's clip, volume and loop flag, so the array must be filled before
 * Awake runs. Play, Stop and the fades look entries up through Find, which logs an error and
 * returns null for an unknown name. The fade coroutines change the volume each frame and end at
 * the entry's own volume. The FadeOut helpers start a 1.5-second fade on one fixed sound each.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's sounds by the names the scripts play, each on its own AudioSource.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    private bool _muted;

    private void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.loop = s.loop;
        }
    }

    private Sound Find(string soundName)
    {
        Sound s = Array.Find(sounds, sound => sound.name == soundName);
        if (s == null) Debug.LogError("Sound " + soundName + " not found");
        return s;
    }

    public void Play(string soundName)
    {
        Sound s = Find(soundName);
        if (s == null) return;
        // A fade may have left the source at another volume, so each play starts at the entry's
        // own.
        s.source.volume = s.volume;
        s.source.Play();
    }

    public void Stop(string soundName)
    {
        Sound s = Find(soundName);
        if (s != null) s.source.Stop();
    }

    // Turns every sound off, and on again at the next call.
    public void Mute()
    {
        _muted = !_muted;
        foreach (Sound s in sounds) s.source.mute = _muted;
    }

    public IEnumerator FadeIn(string soundName, float seconds)
    {
        Sound s = Find(soundName);
        if (s == null) yield break;
        s.source.volume = 0;
        s.source.Play();
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            // With volume 1 over 2 seconds, the level is 0.25 after 0.5 seconds. A length of 0
            // skips the loop and sets full volume at once.
            s.source.volume = s.volume * t / seconds;
            yield return null;
        }
        s.source.volume = s.volume;
    }

    public IEnumerator FadeOut(string soundName, float seconds)
    {
        Sound s = Find(soundName);
        if (s == null) yield break;
        float start = s.source.volume;
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            s.source.volume = start * (1 - t / seconds);
            yield return null;
        }
        s.source.Stop();
        s.source.volume = s.volume;
    }

    public void FadeOutVictory()
    {
        StartCoroutine(FadeOut("VICTORY", 1.5f));
    }

    public void FadeOutINN()
    {
        StartCoroutine(FadeOut("INN", 1.5f));
    }

    public void FadeOutTrap()
    {
        StartCoroutine(FadeOut("TRAP", 1.5f));
    }

    public void FadeOutTreasure()
    {
        StartCoroutine(FadeOut("TREASURE", 1.5f));
    }
}

[Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public float volume = 1f;
    public bool loop;

    [NonSerialized]
    public AudioSource source;
}
