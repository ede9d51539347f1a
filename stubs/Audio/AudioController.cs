// Stand-in for the audio toolkit's AudioController: nothing is heard; what plays and stops is written to the host's log.
using UnityEngine;

public class AudioController : MonoBehaviour
{
	public static void Play(string audioID) { Host.Output("sound: " + audioID); }
	public static void Stop(string audioID) { Host.Output("sound stop: " + audioID); }
	public static void PlayMusic(string audioID) { Host.Output("music: " + audioID); }
	public static void StopMusic() { Host.Output("music stop"); }
}
