// The collection scene: the shared layout without a stage manager script. BtnManager sends GimmicAction to
// Manager on every tap, so Manager is there, empty. Its StageNum == 26 branches look up no Red/Blue_Serifu.
using UnityEngine;

public static partial class Scenes
{
	public static void st26()
	{
		Shared();
		Obj("Manager");
		Object.Destroy(Host.FindAny("Red_Serifu"));
		Object.Destroy(Host.FindAny("Blue_Serifu"));
	}
}
