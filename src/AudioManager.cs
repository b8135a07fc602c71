using System.Collections.Generic;
using UnityEngine;

public class AudioManager {
    private static AudioManager _instance;
    public static AudioManager Instance {
        get {
            if (_instance == null) {
                _instance = new AudioManager();
            }
            return _instance;
        }
    }

    private List<AudioSource> audioSources = new List<AudioSource>();

    public void AddSource(AudioSource source) {
        if (!audioSources.Contains(source)) {
            audioSources.Add(source);
        }
    }

    /// <summary>
    /// Mutes every kept source while the player has sound off, and unmutes them otherwise.
    /// </summary>
    public void RefreshAudioSources() {
        foreach (var source in audioSources) {
            source.mute = UserDataManager.Instance.IsCloseVoice;
        }
    }
}
