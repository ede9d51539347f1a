/*
 * Plays the first SEList entry whose clip name matches, once, on this object's AudioSource;
 * unmatched names play nothing.
 */
using UnityEngine;

/// <summary>
/// 効果音の再生（SE の名前はクリップ名）
/// </summary>
public class SoundManager : MonoBehaviour {
	public SE[] SEList = new SE[0];

	public void PlaySE(string name) {
		foreach (SE se in SEList) {
			if (se.Clip != null && se.Clip.name == name) {
				GetComponent<AudioSource>().PlayOneShot(se.Clip, se.volume);
				return;
			}
		}
	}
}
