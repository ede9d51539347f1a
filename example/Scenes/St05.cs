// Stage 05: the dials 3, 1, 2 open the door; the tacks drop the paper; blue 2, pink 1 and 2 shot show the hint.
using UnityEngine;

public static partial class Scenes
{
	public static void st05()
	{
		// No intro texts are given, so StageText stays unset.
		ManagerSt05 m = Stage<ManagerSt05>();
		GameObject room = Host.FindAny("Bg01");
		Spr("St05_Paper", room, "st05_paper");
		Spr("St05_Paper_Dummy", room, "st05_paper_dummy");
		for (int i = 1; i <= 3; i++) Spr("St05_Tack_" + i, room, "st05_tack", true, true, 30 * i, 100);
		for (int i = 1; i <= 2; i++) Spr("kira_" + i, room, "kira", false, true, 30 * i, 150);
		GameObject change = Up("St05_Change");
		for (int i = 1; i <= 3; i++) Spr("St05_Input_" + i, change, "up_dial", true, true, 60 * i, 0);
		// 青・ピンク・緑の敵はそれぞれの親の下に
		GameObject enemies = Host.FindAny("EnemyMove");
		// Only Blue, Pink and Green get a group. Enemies 1 to 10 of each colour, made by Shared
		// under EnemyMove, are moved into it. Red enemies stay directly under EnemyMove.
		foreach (string c in new[] { "Blue", "Pink", "Green" })
		{
			GameObject group = Obj("Enemy" + c, enemies);
			for (int k = 1; k <= 10; k++) Host.FindAny("Enemy" + c + "_" + k).transform.parent = group.transform;
			// The first three enemies of each colour fill fields St05_Blue_01 to St05_Green_03 by
			// name.
			for (int k = 1; k <= 3; k++) Set(m, "St05_" + c + "_0" + k, Host.FindAny("Enemy" + c + "_" + k).GetComponent<tk2dSprite>());
		}
		Obj("St05_Hint", Host.FindAny("ShootingGame"), false);
	}
}
