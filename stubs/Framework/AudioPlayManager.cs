// Replacement for the UI/app framework's AudioPlayManager (stand-in): plain audio that keeps what plays, no sound out.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Music plays per channel (a new track replaces the channel's old one); sound effects are fire
/// and forget, the last one is remembered. Volumes are kept as set.
/// </summary>
public static class AudioPlayManager
{
    static readonly Dictionary<int, string> s_music = new Dictionary<int, string>();

    public static float SFXVolume { get; set; } = 1f;
    public static float MusicVolume { get; set; } = 1f;

    /// <summary>The name of the last sound effect played, or null.</summary>
    public static string LastSFX { get; private set; }

    static AudioPlayManager()
    {
        Engine.OnReset += () =>
        {
            Init();
            SFXVolume = 1f;
            MusicVolume = 1f;
        };
    }

    /// <summary>Starts the audio afresh: no music on any channel, no last sound.</summary>
    public static void Init()
    {
        s_music.Clear();
        LastSFX = null;
    }

    /// <summary>The music playing on a channel, or null.</summary>
    public static string GetMusic(int channel)
    {
        string name;
        return s_music.TryGetValue(channel, out name) ? name : null;
    }

    public static void PlayMusic2D(string name, int channel, float volumeScale = 1f, bool isLoop = true, float fadeTime = 0.5f, float delay = 0f)
    {
        s_music[channel] = name;
    }

    public static void PlaySFX2D(string name, float volumeScale = 1f, float delay = 0f)
    {
        LastSFX = name;
    }
}
