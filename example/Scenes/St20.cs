// Stage 20: the card on the machinery gives the drink, the drink gives the key; four panels turned once open the key hold.
using UnityEngine;

public static partial class Scenes
{
	public static void st20()
	{
		ManagerSt20 m = Stage<ManagerSt20>(Texts("Mariko_Normal|intro 1", "Luiko_Trouble|intro 2", "End"));
		Item(1, "st12_card", true);
		Item(2, "st20_key");
		GameObject card = Host.FindAny("st12_card");
		Box("Card_Up", card);
		Box("Card_Back", card, false);
		Up("Stool");
		Up("Stool_Up");
		GameObject vendor = Host.FindAny("Vendor_Bottom");
		Box("Machinery", vendor);
		Box("St20_Drink", vendor, false);
		GameObject hold = Up("St20_KeyHold");
		Box("St20_KeyHoldBase", hold, true, 0, 0, false);
		for (int i = 1; i <= 4; i++)
		{
			Spr("st20_Panal_" + i, hold, "st20_panal", true, true, 50 * i);
			Spr("Dummy_" + i, Host.FindAny("Bg01"), "st20_panal");
		}
		Set(m, "Input_sprt", Sprites<tk2dSprite>("st20_Panal_", 4));
		Set(m, "Dummy_sprt", Sprites<tk2dSprite>("Dummy_", 4));
	}
}
