// Replacement for the UI/app framework's AudioManager (stand-in): makes a 2D sound source, no sound out.
using UnityEngine;

public static class AudioManager
{
    /// <summary>An AudioSource on a new object named after the sound, holding its clip, set to loop or not.</summary>
    public static AudioSource InitPlaySound2D(string name, int channel, bool isLoop)
    {
        AudioSource source = new GameObject(name).AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>(name);
        source.loop = isLoop;
        return source;
    }
}
