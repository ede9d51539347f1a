// The shared layout of every stage scene: each object that BtnManager, ItemManager, CharacterManager,
// MinigameManager, NewFadeIn, ClearObj and StageManager look up, with the components they fetch.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The room views, tool bars, text window, managers and minigames; then the stage's manager on Manager.</summary>
	static T Stage<T>(TextList intro = null) where T : MonoBehaviour, new()
	{
		// The whole layout is built before the stage component is added, so every object it names
		// already exists when it is attached.
		Shared();
		T m = Obj("Manager").AddComponent<T>();
		// st05, st15, st16, st17 and st23 pass no texts and leave StageText untouched.
		if (intro != null) Set(m, "StageText", intro);
		return m;
	}

	/// <summary>
	/// Stage&lt;T&gt; and st26 both build on this; st26 then adds an empty Manager.
	/// </summary>
	static void Shared()
	{
		GameObject cam = Obj("Main Camera");
		cam.AddComponent<Camera>();
		// Camera.main finds a camera by the MainCamera tag.
		cam.tag = "MainCamera";
		Obj("AdManager").AddComponent<AdManager>();
		Obj("StageManager").AddComponent<StageManager>();
		Obj("NewFadeinAnime").AddComponent<NewFadeIn>();
		Box("Tk2dFadeCollider", null, true, 0, 0, false);
		Box("ClearObj", null, true, 0, 0, false).AddComponent<ClearObj>();
		Obj("ItemManager").AddComponent<ItemManager>();
		Obj("MinigameManager").AddComponent<MinigameManager>();
		CharacterManager cm = Obj("CharacterManager").AddComponent<CharacterManager>();
		cm.ItemText = Lines(57, "Luiko_Normal", "item text");
		BtnManager bm = Obj("BtnManager").AddComponent<BtnManager>();
		Set(bm, "GimmicText", Lines(23, "Mariko_Normal", "gimmic text"));

		// UI
		GameObject ui = Obj("UI Root");
		GameObject uicam = Obj("UI Camera", ui);
		uicam.AddComponent<Camera>();
		uicam.AddComponent<UICamera>();
		Ui<UISprite>("FadeBg", ui, true);
		GameObject chara = Obj("Character", ui);
		// Each of the two characters gets a UI2DSprite base holding its face and name sprites.
		foreach (string c in new[] { "Mariko", "Luiko" })
		{
			GameObject b = Ui<UI2DSprite>(c + "Base", chara).gameObject;
			Ui<UISprite>(c + "Face", b);
			Ui<UISprite>(c + "Name", b, false, false);
		}
		Ui<UILabel>("Text", Obj("TextFrameBase", ui));
		Ui<UISprite>("UpscreenCloseBtn", ui, true);
		Ui<UISprite>("BtnTap", ui, true);
		Ui<UISprite>("BtnTextClose", ui, true);
		GameObject coll = Obj("CollectionObj", ui, false);
		Spr("KobitoSprite", coll, "kobito");
		Spr("CollectionCloseBtnSprite", coll, "btn_close", true).gameObject.Disable();
		Box("HintCloseBtn", ui, true, 0, 0, false).AddComponent<AdWebViewMenu>();

		GameObject bar = Obj("ToolBar", ui);
		GameObject top = Obj("TopToolbarAnchor", bar);
		Ui<UISprite>("btn_menu", top, true);
		Ui<UISprite>("LocationText", top);
		GameObject bottom = Obj("BottomToolbarAnchor", bar);
		// The arrow buttons get their BoxCollider added here directly.
		Ui<UISprite>("BtnLeft", bottom).gameObject.AddComponent<BoxCollider>();
		Ui<UISprite>("BtnRight", bottom).gameObject.AddComponent<BoxCollider>();
		for (int i = 1; i <= 4; i++)
		{
			// All four item boxes start on the item_box_off sprite, each paired with its UseItem
			// slot.
			Ui<UISprite>("UseItemBox" + i, bottom, true).spriteName = "item_box_off";
			Ui<UISprite>("UseItem" + i, bottom, true);
		}
		GameObject coins = Obj("CoinNum", Obj("CoinBox", bottom));
		// The coin count is shown by four digit sprites, CoinNum1 to CoinNum4.
		for (int i = 1; i <= 4; i++) Ui<UISprite>("CoinNum" + i, coins);
		GameObject menuTop = Obj("MenuTopBase", Obj("MenuAnchor", bar, false));
		Ui<UISprite>("btn_close", menuTop, true);
		Ui<UISprite>("MenuStNum10", menuTop);
		Ui<UISprite>("MenuStNum1", menuTop);
		GameObject joint = Obj("JointAnchor", bar, false);
		GameObject jointTop = Obj("JointTopBase", joint);
		Obj("Clear", jointTop, false);
		Obj("GameOver", jointTop);
		Ui<UISprite>("btn_next", Obj("JointBottomBase", joint), true);

		// 部屋 Bg01..Bg08
		GameObject stageBase = Obj("StageBase");
		// Bg01 to Bg08 sit under StageBase, and only Bg01 gets true as its third argument. The
		// array is zero-based: bg[3] is Bg04 and bg[6] is Bg07.
		GameObject[] bg = Enumerable.Range(1, 8).Select(i => Obj("Bg0" + i, stageBase, i == 1)).ToArray();
		GameObject wel = Obj("Weltelix", bg[3]);
		for (int i = 1; i <= 3; i++)
		{
			// each box keeps its prefab's sprite where BtnManager sets none (stage 14)
			Spr("Weltelix_0" + i, wel, "yudou_" + "abc"[i - 1] + "_1", true, true, 100 * i, 0);
			Spr("Yuu_Dummy0" + i, wel, "yudou_" + "abc"[i - 1] + "_2");
		}
		Spr("Weltelix_04", Obj("Vendor", bg[6]), "", true);
		Spr("Door_Close", bg[0], "door_close", true, true, 0, 50);
		Spr("Door_Open", bg[0], "door_open", true, false, 0, 60).collider.enabled = false;
		Spr("Door_Left", bg[0], "door_left");
		Spr("Door_Right", bg[0], "door_right");
		string[] serifu = { "Change", "Prize_Serifu", "RaceChair_Up", "RaceBlind", "Stool_Serifu", "Stool_Back_Serifu" };
		// The six boxes line up in Bg01 at x -300, -280, …, -200, all at y -100.
		for (int i = 0; i < serifu.Length; i++) Box(serifu[i], bg[0], true, -300 + 20 * i, -100);

		// ギミック（拡大画面）
		gimmic = Obj("Gimmic");
		// gx is reset on every scene build, before any Up, Item or Keypad call. The first zoom
		// screen therefore lands at x 1100 and the next at 1200, whatever the previous scene
		// built.
		gx = 1000;
		Up("TextUp");
		Up("Vendor_Bottom");
		Up("Vendor_Under");
		// Each of the Red and Blue machines gets an Animation, a Roll box and a Serifu box; st26
		// destroys the two Serifu boxes.
		foreach (string c in new[] { "Red", "Blue" })
		{
			GameObject mc = Up("CapMachine_" + c);
			mc.AddComponent<Animation>();
			Box("Roll_" + c, mc, true, 0, -50);
			Box(c + "_Serifu", mc, true, 50, 0);
		}
		GameObject capUp = Obj("Capsule_Up", Up("Capsule"));
		// Five coloured capsules are made, with sprite names in lower case, such as capsule_red.
		foreach (string c in new[] { "Red", "Blue", "Yellow", "Green", "Pink" }) Spr("Capsule_" + c, capUp, "capsule_" + c.ToLower(), true, false);
		Spr("Capsule_Water", capUp, "capsule_water", true, false);
		Spr("Collection_A", capUp, "up_collection_03").renderer.enabled = false;
		Spr("Collection_B", capUp, "up_collection_01").renderer.enabled = false;
		Spr("Coin_Up", capUp, "tool_coin").renderer.enabled = false;

		GameObject slot = Up("Slot");
		GameObject slotUp = Box("Slot_Up", slot);
		GameObject slotBtn = Obj("Slot_Btn", slotUp);
		GameObject lille = Obj("Lille", slotUp);
		for (int i = 1; i <= 3; i++)
		{
			// The slot buttons start with colliders off. Reels Lille_01 to 03 share the buttons' x
			// of 60, 120, 180.
			Spr("Slot_Btn_0" + i, slotBtn, "up_slot_btn", true, true, 60 * i, -100).collider.enabled = false;
			Obj("Lille_0" + i, lille, true, 60 * i, 36);
		}
		foreach (string side in new[] { "Left", "Right" })
		{
			GameObject lamps = Obj("Slot_Lamp_" + side, slot);
			// Each side gets five lamps, Slot_Lamp_Left_01 to Slot_Lamp_Right_05.
			for (int i = 1; i <= 5; i++) Spr("Slot_Lamp_" + side + "_0" + i, lamps, "up_slot_lamp", false, false);
		}
		// A btn_gmclose is also made in the crane and the shooting game. BtnManager is handed the
		// crane's one directly below, not found by name.
		Spr("btn_gmclose", slot, "btn_gmclose", true, true, 200, 200);

		// クレーンゲーム
		GameObject crane = Up("CraneGame");
		GameObject craneBase = Obj("Crane_Base", crane, true, 0, 100);
		craneBase.AddComponent<Rigidbody>();
		Spr("Crane_Body", craneBase, "up02_crane_01");
		Box("Crane_Detect", craneBase, true, 0, -20).AddComponent<Crane_Detect>();
		string[] prizes = { "tool_coin", "tool_coin_red", "up_collection_00", "up_collection_02", "up_collection_04", "up_collection_05", "up_collection_06", "up_collection_07" };
		// Eight prizes, Prize_1 to Prize_8, sit at x -120 to 90 in steps of 30, each with
		// Prize_Detect. st07, st14 and st19 reskin Prize_1; st09 and st11 add Prize_9 themselves.
		for (int i = 0; i < prizes.Length; i++) Spr("Prize_" + (i + 1), crane, prizes[i], true, true, -120 + 30 * i, 0).gameObject.AddComponent<Prize_Detect>();
		Box("PrizeGetBar", crane, true, -150, -100);
		// These lower-case crane buttons are separate objects from the shooting game's Btn_Left to
		// Btn_B.
		foreach (string b in new[] { "btn_left", "btn_right", "btn_a", "btn_b" }) Spr(b, crane, "up_" + b, true, true, 0, -150).tag = "Touch";
		bm.btn_gmclose_sprt = Spr("btn_gmclose", crane, "btn_gmclose", true, true, 200, 200);
		MinigameManager mim = Host.FindAny("MinigameManager").GetComponent<MinigameManager>();
		// CraneData gets left, right and a only; btn_b is not in its array.
		mim.CD = new CraneData { Crane_Btn = new[] { "btn_left", "btn_right", "btn_a" }.Select(Host.FindAny).ToArray() };

		// シューティングゲーム
		GameObject shoot = Up("ShootingGame");
		Box("Screen_Bg", shoot);
		tk2dSprite player = Spr("Player", shoot, "up08_crara_02", true, false, 0, -150);
		player.gameObject.AddComponent<Rigidbody>();
		player.gameObject.AddComponent<Animation>();
		for (int i = 1; i <= 4; i++)
		{
			tk2dSprite b = Spr("Bullet_" + i, player.gameObject, "up08_bullet", true, false, 0, 20);
			b.gameObject.AddComponent<Rigidbody>();
			b.gameObject.AddComponent<Player_Bullet>();
		}
		for (int i = 1; i <= 3; i++) Spr("Player_HP_" + i, shoot, "up08_hp");
		GameObject enemies = Obj("EnemyMove", shoot);
		enemies.AddComponent<Animation>();
		string[] colours = { "Red", "Pink", "Blue", "Green" };
		// Four colours times ten gives forty enemies, each with its own beam child. Rows sit at y
		// 0, 50, 100, 150 in the order Red, Pink, Blue, Green, and columns run from x -160 to 200.
		for (int c = 0; c < colours.Length; c++)
			for (int i = 1; i <= 10; i++)
			{
				tk2dSprite e = Spr("Enemy" + colours[c] + "_" + i, enemies, "up08_crara_09", true, true, -200 + 40 * i, 50 * c);
				tk2dSprite beam = Spr("Beam_" + colours[c] + "_" + i, e.gameObject, "up08_beam", true, false, 0, -28);
				beam.gameObject.AddComponent<Rigidbody>();
				beam.gameObject.AddComponent<Enemy_Bullet>();
			}
		Obj("Logo_Cleared", shoot, false);
		Obj("Logo_Gameover", shoot, false);
		foreach (string b in new[] { "Btn_Left", "Btn_Right" }) Box(b, shoot, true, 0, -200).tag = "Touch";
		foreach (string b in new[] { "Btn_A", "Btn_B" }) Spr(b, shoot, "up_" + b.ToLower() + "_01", true, true, 0, -200).tag = "Touch";
		Box("SpaceWall", shoot, true, 0, 300);
		Box("EnemyUFO", shoot, true, 0, 250);
		Spr("btn_gmclose", shoot, "btn_gmclose", true, true, 200, 200);
		// Each beam array gathers the ten beams of one colour by the prefix used in the loop
		// above.
		mim.ShD = new ShootingData
		{
			BeamRed = Sprites<tk2dSprite>("Beam_Red_", 10), BeamPink = Sprites<tk2dSprite>("Beam_Pink_", 10),
			BeamBlue = Sprites<tk2dSprite>("Beam_Blue_", 10), BeamGreen = Sprites<tk2dSprite>("Beam_Green_", 10),
			Shooting_Btn = new[] { "Btn_Left", "Btn_Right", "Btn_A" }.Select(Host.FindAny).ToArray(),
		};

		// おもちゃ箱
		for (int i = 1; i <= 4; i++)
		{
			// Each of the four toy boxes gets a numbered Yes box. The No boxes are all named
			// Weltelix_No.
			GameObject w = Up("Weltelix_0" + i);
			Box("Weltelix0" + i + "_Yes", w, true, -50, 0);
			Box("Weltelix_No", w, true, 50, 0);
		}
	}

	/// <summary>
	/// gimmic and gx are shared by Up, Item and Keypad across one build; Shared sets both first.
	/// </summary>
	static GameObject gimmic;
	static int gx;

	/// <summary>A zoom screen: a tappable child of Gimmic, away from the centre.</summary>
	static GameObject Up(string name)
	{
		// gx grows by 100 before each use, so zoom screens never share a spot; all sit at y 500.
		return Box(name, gimmic, true, gx += 100, 500);
	}

	/// <summary>Item n, carrying the sprite the stage compares; tappable when the player picks it up by hand.
	/// Its zoom screen (named like the sprite) is a Gimmic child.</summary>
	static tk2dSprite Item(int n, string sprite, bool tappable = false)
	{
		// The Items parent is made on the first Item call and reused afterwards.
		GameObject items = Host.FindAny("Items") ?? Obj("Items");
		// The zoom screen is made only when no object has the sprite's name yet. Item n sits at x
		// -400 + 30n, so Item1 is at -370 and Item3 at -310.
		if (Host.FindAny(sprite) == null) Up(sprite);
		return Spr("Item" + n, items, sprite, tappable, true, -400 + 30 * n, -300);
	}

	/// <summary>A ten-key pad in a zoom screen: keys Tk_Input_1..10 (digits 0..9, shown by Tk_InputNum_N),
	/// Tk_InputClear and Tk_InputOK (the twelve Tk_Input), and the five hidden places Tk_Num_1..5.</summary>
	static void Keypad(MonoBehaviour m, GameObject screen)
	{
		// Key order: indices 0 to 9 are the digits, then Clear at 10 and OK at 11, giving twelve
		// entries.
		List<tk2dSprite> keys = new List<tk2dSprite>();
		for (int i = 1; i <= 10; i++)
		{
			keys.Add(Spr("Tk_Input_" + i, screen, "tenkey_btn", true, true, 30 * i, -100));
			// keys[i - 1] is the key just added. Its label is digit i - 1, so Tk_Input_1 shows 0
			// and Tk_Input_10 shows 9.
			Spr("Tk_InputNum_" + i, keys[i - 1].gameObject, "tenkey_num_" + (i - 1));
		}
		keys.Add(Spr("Tk_InputClear", screen, "tenkey_clear", true, true, 30, -150));
		keys.Add(Spr("Tk_InputOK", screen, "tenkey_ok", true, true, 60, -150));
		Set(m, "Tk_Input", keys.ToArray());
		// The five Tk_Num places exist from the start, with renderers off.
		for (int i = 1; i <= 5; i++) Spr("Tk_Num_" + i, screen, "", false, true, 30 * i, 100).renderer.enabled = false;
	}
}
