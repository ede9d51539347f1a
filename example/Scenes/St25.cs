// Stage 25: the slot's dummy part, 7-4-1-5-1 opens the box with the other part; the two parts make the key for the door.
using UnityEngine;

public static partial class Scenes
{
	public static void st25()
	{
		ManagerSt25 m = Stage<ManagerSt25>(Texts("Mariko_Normal|intro 1", "Luiko_Trouble|intro 2", "End"));
		GameObject bg = Host.FindAny("Bg01"), slot = Host.FindAny("Slot");
		Item(1, "st25_parts_01");
		tk2dSprite box = Item(2, "st25_parts_02", true);
		box.renderer.enabled = box.collider.enabled = false;
		Item(3, "st25_key");
		Box("Parts_Up01", Host.FindAny("st25_parts_01"));
		Box("Parts_Up02", Host.FindAny("st25_parts_02"));
		Box("SlotDummy", slot);
		Spr("SlotBtnRight", slot, "up_slot_btn");
		Keypad(m, Up("St25_Change"));
		for (int i = 1; i <= 3; i++) Spr("kira_" + i, bg, "kira");
		Spr("collection_prize", bg, "tool_coin");
		Spr("Vd_Input_03", Host.FindAny("Vendor_Bottom"), "up07_btn_01", true);
		Spr("St25_Cola", gimmic, "st25_cola", true, false, gx += 100, 500);
	}
}
