// Room views and zoom, items, menu and hint, toy boxes, on st01 and st26.
using System.Linq;
using UnityEngine;
using Xunit;

public class SharedStageTests : Play
{
	/// <summary>
	/// Puts st01 in its normal room view: intro waited out, two dialogue steps, then closed.
	/// </summary>
	const string Ready = "load st01; wait 1.2; click Manager SerifuChange; click Manager SerifuChange; " + Close;

	/// <summary>
	/// Attached to Manager to record the name that the game passes to ItemUseFlgOff.
	/// </summary>
	class FlgSpy : MonoBehaviour
	{
		public static string Off;
		void ItemUseFlgOff(string name) { Off = name; }
	}

	[Fact]
	public void RoomViewsCycleBothWaysAndZoomOneAtATime()
	{
		Run(Ready);
		for (int i = 2; i <= 9; i++)
		{
			Run("tap BtnRight");
			// Maps taps to views 2 to 8 and then back to 1. For example, at i = 9, (8 % 8) + 1 =
			// 1. Exactly one Bg0k is active at a time.
			int v = (i - 1) % 8 + 1;
			Assert.Equal("location_text_0" + v, Sprite("LocationText"));
			Assert.Equal(new[] { "Bg0" + v }, Enumerable.Range(1, 8).Select(k => "Bg0" + k).Where(Active));
		}
		Run("tap BtnLeft");
		Assert.Equal("location_text_08", Sprite("LocationText"));
		Assert.True(Active("Bg08"));
		// Zooming Vendor_Bottom moves it to x 0, hides the arrows and shows the close button. A
		// tap on Slot meanwhile leaves Slot at 1700, so only one zoom is open at a time.
		Run("tap BtnRight; tap Vendor_Bottom");
		Assert.Equal(0f, X("Vendor_Bottom"));
		Assert.False(Active("BtnLeft") || Active("BtnRight"));
		Assert.True(Active("UpscreenCloseBtn"));
		Run("tap Slot");
		Assert.Equal(1700f, X("Slot"));
		Run(Close);
		// Closing returns the vendor to 1200 and restores the arrows.
		Assert.Equal(1200f, X("Vendor_Bottom"));
		Assert.True(Active("BtnLeft") && Active("BtnRight"));
		Assert.False(Active("UpscreenCloseBtn"));
	}

	[Fact]
	public void ItemsFillSlotsSelectZoomAndLeaveWhenUsed()
	{
		Run(Ready);
		// Adds a pickable Item2 at run time. Picking it and the water capsule fills slots 1 and 2,
		// and the picked item loses its collider.
		GameObject book = new GameObject("Item2");
		book.AddComponent<BoxCollider>();
		book.AddComponent<tk2dSprite>().SetSprite("st02_sketchbook");
		Go("Manager").AddComponent<FlgSpy>();
		Run("tap Item2");
		Go("Capsule_Water").SetActive(true);
		Run("tap Capsule_Water", Close);
		Assert.Equal("st02_sketchbook", Sprite("UseItem1"));
		Assert.Equal("st00_key", Sprite("UseItem2"));
		Assert.False(book.collider.enabled);
		// Push1 selects box 1. Push2 moves the selection to box 2, and the previously selected
		// sketchbook is reported through ItemUseFlgOff.
		Run("click ItemManager Push1");
		Assert.Equal("item_box_on", Sprite("UseItemBox1"));
		Run("click ItemManager Push2");
		Assert.Equal("item_box_off", Sprite("UseItemBox1"));
		Assert.Equal("item_box_on", Sprite("UseItemBox2"));
		Assert.Equal("st02_sketchbook", FlgSpy.Off);
		// Pushing the box that is already selected zooms its item to x 0. After Close, a further
		// push deselects it.
		Run("click ItemManager Push2");
		Assert.Equal(0f, X("Gimmic/st00_key"));
		Assert.True(Active("UpscreenCloseBtn"));
		Run(Close, "click ItemManager Push2");
		Assert.Equal("item_box_off", Sprite("UseItemBox2"));
		// With the key selected, the door uses it up: slot 2 is hidden and the stage clears.
		Run("click ItemManager Push2", Door);
		Assert.False(Go("UseItem2").GetComponent<UISprite>().enabled);
		Assert.Equal("item_box_off", Sprite("UseItemBox2"));
		Assert.True(Active("Clear"));
		Run("click CharacterManager SerifuChange st02_sketchbook");
		Assert.Equal("item text 0", Label("Text"));
		// Pushing the emptied slot leaves the box off and plays no sound.
		string[] log = Run("click ItemManager Push2; click ItemManager Push2");
		Assert.Equal("item_box_off", Sprite("UseItemBox2"));
		Assert.DoesNotContain("sound: up_default", log);
	}

	[Fact]
	public void MenuHintAndLinks()
	{
		// Opening the menu shows the rectangle ad and MenuAnchor, hides both toolbars and enables
		// the fade collider.
		Assert.Contains("ad: RectangleShow", Run(Ready, "click BtnManager GoMenuOpen"));
		Assert.True(Active("MenuAnchor"));
		Assert.False(Active("TopToolbarAnchor") || Active("BottomToolbarAnchor"));
		Assert.True(Go("Tk2dFadeCollider").collider.enabled);
		Assert.Contains("ad: hint 1 shown", Run("click BtnManager GoHintOpen"));
		Assert.True(Go("HintCloseBtn").GetComponent<AdWebViewMenu>().Visible);
		Assert.False(Active("ToolBar"));
		// Closing the hint returns to the menu. btn_close stays unclickable for about 0.6 s.
		Assert.Contains("ad: hint 1 hidden", Run("tap HintCloseBtn"));
		Assert.True(Active("MenuAnchor"));
		Assert.False(Go("btn_close").collider2D.enabled);
		Run("wait 0.6");
		Assert.True(Go("btn_close").collider2D.enabled);
		Assert.Contains("ad: RectangleHide", Run("click BtnManager GoMenuClose"));
		Assert.False(Active("MenuAnchor"));
		Assert.True(Active("BottomToolbarAnchor"));
		Assert.False(Go("Tk2dFadeCollider").collider.enabled);
		// GoReview stores ReviewFin = 1 when it opens the review link.
		Assert.Contains("url: http://store.example/review", Run("click BtnManager GoReview"));
		Assert.Equal(1, PlayerPrefs.GetInt("ReviewFin"));
		Assert.Contains("url: mailto:report@game.example?subject=GameCenter%EF%BC%9A%E4%B8%8D%E5%85%B7%E5%90%88%E5%A0%B1%E5%91%8Aver104", Run("click BtnManager GoReport"));
		Assert.Contains("url: http://apps.example/more", Run("click BtnManager GoAsobi"));
		Assert.Contains("scene: Opening", Run("click BtnManager GoOpening"));
		// From st01, GoCollection loads st26.
		Assert.Contains("scene: st26", Run("load st01; click BtnManager GoCollection"));
		foreach (var (button, scene) in new[] { ("GoHome", "Title"), ("GoRetry", "st01"), ("GoSelect", "StageSelect"), ("GoNext", "st02") })
		{
			Run("load st01");
			// Each navigation button loads its scene within 2.1 s. From st01, GoNext leads to
			// st02.
			Assert.Contains("scene: " + scene, Run("click BtnManager " + button, "wait 2.1"));
		}
	}

	[Fact]
	public void StageNumberAndToyBoxSpritesFollowTheStage()
	{
		// Expected digit sprites and toy box letter orders per stage, such as "bca" for st12 and
		// "cab" for st21 and st26.
		foreach (var (stage, tens, ones, boxes) in new[] { ("st05", "0", "5", "abc"), ("st12", "1", "2", "bca"), ("st14", "1", "4", "abc"), ("st21", "2", "1", "cab"), ("st26", "2", "6", "cab") })
		{
			Run("load " + stage);
			Assert.Equal("start_number_" + tens, Sprite("MenuStNum10"));
			Assert.Equal("start_number_" + ones, Sprite("MenuStNum1"));
			for (int i = 0; i < boxes.Length; i++)
			{
				// Box i shows yudou_X_1 on Weltelix_0i and yudou_X_2 on its Yuu_Dummy0i.
				Assert.Equal("yudou_" + boxes[i] + "_1", Sprite("Weltelix_0" + (i + 1)));
				Assert.Equal("yudou_" + boxes[i] + "_2", Sprite("Yuu_Dummy0" + (i + 1)));
			}
		}
	}

	[Fact]
	public void ToyBoxesOpenTheLinkOfTheSpriteShown()
	{
		// Three right taps reach view 4. Tapping a box zooms it to x 0; Yes opens a link and
		// unzooms it.
		Run(Ready, "tap BtnRight; tap BtnRight; tap BtnRight; tap Weltelix_02");
		Assert.Equal(0f, X("Gimmic/Weltelix_02"));
		Assert.Contains("url: https://play.google.com/store/apps/details?id=com.example.partnerapp", Run("tap Weltelix02_Yes"));
		Assert.NotEqual(0f, X("Gimmic/Weltelix_02"));
		// No opens nothing, unzooms the box and brings the arrows back.
		string[] log = Run("tap Weltelix_03", "tap Gimmic/Weltelix_03/Weltelix_No");
		Assert.DoesNotContain(log, l => l.StartsWith("url"));
		Assert.NotEqual(0f, X("Gimmic/Weltelix_03"));
		Assert.True(Active("BtnLeft"));
		string shown = Sprite("Weltelix_04");
		// Character 6 of a sprite name such as "yudou_c_1" is its letter, here 'c'. That letter
		// chooses which link Yes should open.
		string url = shown[6] == 'a' ? "http://partner.example/link1" : shown[6] == 'c' ? "http://partner.example/link3" : "https://play.google.com/store/apps/details?id=com.example.partnerapp";
		Assert.Contains("url: " + url, Run("tap Weltelix04_Yes"));
	}
}
