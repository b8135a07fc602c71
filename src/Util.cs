using UnityEngine;

public class Util {
    public static GameObject GetObjectByPath(string path) {
        return Resources.Load<GameObject>(path);
    }

    /// <summary>
    /// Plays the clip Sounds/name once on the main camera's AudioSource.
    /// </summary>
    public static void PlayVoice(string name, float volume) {
        var clip = Resources.Load<AudioClip>("Sounds/" + name);
        Camera.main.GetComponent<AudioSource>().PlayOneShot(clip, volume);
    }
}
