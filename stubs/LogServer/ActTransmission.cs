// Stand-in for the game log server client (ActTransmission): no network; each post is written to the host's log.
using System.Collections;
using UnityEngine;

namespace ActTransmission
{
	public class PostData
	{
		public string Action;
		public int Value;
		public PostData(string action, int value) { Action = action; Value = value; }
	}

	public static class DataTransmission
	{
		public static IEnumerator LogToServer(bool wait, PostData data)
		{
			Host.Output("post: " + data.Action + " " + data.Value);
			yield return null;
		}
	}
}
