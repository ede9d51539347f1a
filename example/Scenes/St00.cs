// Stage 00: the door opens at once.
using UnityEngine;

public static partial class Scenes
{
	public static void st00()
	{
		Stage<ManagerSt00>();
	}
}
