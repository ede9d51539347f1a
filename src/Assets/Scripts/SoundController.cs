/*
 * BGM and SE are serializable holders that each pair an inspector-assigned AudioClip with a volume
 * limited to 0–1 by a slider; Clip returns the clip read-only, or null when none is set.
 */
using UnityEngine;

[System.Serializable]
public class BGM {
    [SerializeField]
    AudioClip clip = null;

    [Range(0f, 1f)]
    public float volume = 1f;

    public AudioClip Clip {
        get {
            return clip != null ? clip : null;
        }
    }
}

[System.Serializable]
public class SE {
    [SerializeField]
    AudioClip clip = null;

    [Range(0f, 1f)]
    public float volume = 1f;

    public AudioClip Clip {
        get {
            return clip != null ? clip : null;
        }
    }
}
