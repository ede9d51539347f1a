/*
 * Drives one stage scene. Awake looks up scene objects by name, and then each frame Update turns
 * mouse raycast hits and touches on objects tagged "Touch" into calls. Those calls rotate through
 * eight backgrounds, open and close zoomed views of gimmicks, items and dialogue, run the capsule,
 * slot, crane and shooting minigames, and open outside links. UpScreenNameString acts as a shared
 * lock: the zoom methods act only while it is empty and record the opened name there and in
 * BackBtnStr, and BackBtnOnMouseDown clears it when that name matches a child of the Gimmic
 * object, putting the child back where Awake found it. A four-digit coin counter, capped at 9999,
 * is charged by the minigames, and running short starts a game-over sequence. Scene changes go to
 * a fade object as numeric codes, and ad display is switched through AdManager around menus, hints
 * and zoomed views.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Stage共通スクリプト
/// ステージクラス 共通処理 
/// キャラ操作    会話内容
/// UIボタン操作
/// シーン操作    
/// </summary>

public class BtnManager : MonoBehaviour
{
	/// <summary>
	/// Receives the "ItemUseFlgOff", "GimmicAction" and "ClearAction" messages sent below, so the
	/// handlers for them must sit on the object named Manager.
	/// </summary>
	private GameObject Manager;
	/// <summary>
	/// Target of the "ItemGet" message that Update sends when an object named "Item&lt;number&gt;"
	/// is hit.
	/// </summary>
	private GameObject ItemManager;
	/// <summary>
	/// Receives "OnMouseDown" from StageClear and "OnMouseOver" from GameOver.
	/// </summary>
	private GameObject ClearObj;
	private ItemManager IM;
	private CharacterManager CM;
	/// <summary>
	/// Update reads its ShD shooting data every frame, so a MinigameManager object must exist in
	/// every scene that uses this class.
	/// </summary>
	private MinigameManager MiM;

	/// <summary>
	/// Its camera converts the pointer position to world space for the 2D overlap test at the end
	/// of the mouse branch in Update.
	/// </summary>
	private UICamera UiCamera;

	// ステージセット
	private GameObject StageBase;
	/// <summary>
	/// The eight backgrounds Bg01..Bg08 under StageBase, indexed by stage state 0..7; StageMove
	/// hides one and shows another.
	/// </summary>
	private GameObject[] StageSet = new GameObject[8];

	private Vector3[] StagePos;
	/// <summary>
	/// StageBase's local position as read in Awake; a zoomed gimmick is moved to its x and y while
	/// keeping a z of its own.
	/// </summary>
	private Vector3 TempCenterPos;

	/// <summary>
	/// Parsed in Awake from the scene name after its first two characters, so a scene named "st12"
	/// gives 12; it selects the per-stage branches throughout.
	/// </summary>
	private int StageNum;
	private UISprite StageNumSprite_10;
	private UISprite StageNumSprite_1;
	private UISprite StageNameSprite;
	/// <summary>
	/// Copy of StageStat.Stage's state, 0..7, re-read after every change; StageMove shows StageSet
	/// at this index.
	/// </summary>
	public int StagetState;
	/// <summary>
	/// State read before a move changes it, so StageMove knows which background to hide.
	/// </summary>
	public int PrevStageState;

	/// <summary>
	/// RightMove and LeftMove act only while this is 0.
	/// </summary>
	private int FloorNum;
	/// <summary>
	/// While true, StageMove leaves every background as it is, even though the state still changes.
	/// </summary>
	private bool slide_on_flag = false;
	private bool ScaleUp;

	private GameObject stage_gimmic;
	/// <summary>
	/// Children of the Gimmic object in child order; Update compares hit names with theirs to open
	/// a zoomed view.
	/// </summary>
	private GameObject[] stage_gimmic_obj;
	/// <summary>
	/// World positions of those children at Awake, restored by BackBtnOnMouseDown and ItemGetUpBack
	/// when their view closes.
	/// </summary>
	private Vector3[] gimmic_pos;

	/// <summary>
	/// Child count of Gimmic at Awake; the loop bound for the two arrays above.
	/// </summary>
	private int child_num;

	// 拡大画面
	public string UpScreenNameString;
	/// <summary>
	/// Name passed to BackBtnOnMouseDown when UpscreenCloseBtn is hit in Update; set by UpScreen,
	/// TextUp and ItemUpScreen.
	/// </summary>
	private string BackBtnStr;
	public GameObject UpscreenCloseBtn;
	public GameObject BtnTapObj;
	public GameObject TextCloseBtn;
	/// <summary>
	/// Set by the matching open method even when the lock turns the call away; BackBtnOnMouseDown
	/// clears all three.
	/// </summary>
	private bool UpscreenOn_flg;
	private bool ItemscreenOn_flg;
	private bool TextscreenOn_flg;

	// アイテムセット
	private int ItemSelectMode;
	/// <summary>
	/// Item icons UseItem1..UseItem4; an icon's atlas sprite name is the item name handed to
	/// ItemUpScreen and Manager.
	/// </summary>
	private UISprite[] UseItemSprite = new UISprite[4];
	/// <summary>
	/// Frames UseItemBox1..UseItemBox4, whose sprite name, item_box_on or item_box_off, doubles as
	/// the slot's lit state.
	/// </summary>
	private UISprite[] ItemUseFocus = new UISprite[4];
	/// <summary>
	/// ItemPush[i] marks slot i+1 as selected, and ItemUp[i] marks that its zoomed view has been
	/// opened.
	/// </summary>
	private bool[] ItemPush = new bool[4];
	private bool[] ItemUp = new bool[4];
	private GameObject Clear_BtnObj;

	// メニュー
	private GameObject Menu;
	private UISprite MenuBtn;
	private UISprite BtnClose;

	// テキスト
	private GameObject TextFrame;
	/// <summary>
	/// Receives dialogue lines from GimmicText, with each "¥n" in the data turned into a newline.
	/// </summary>
	private UILabel TextLabel;

	/// <summary>
	/// Entries are read by fixed index in UpScreenGimmic, CraneCoin and GameOver, up to index 22,
	/// so the list needs at least 23 entries.
	/// </summary>
	[SerializeField]
	private TextList GimmicText;

	// ヒント
	private AdWebViewMenu HintObj;
	/// <summary>
	/// Same object as HintObj; its collider is on only while the hint is shown.
	/// </summary>
	private GameObject HintCloseBtnObj;

	//ツールバー
	private UISprite[] UiBtn = new UISprite[3];
	private GameObject ToolBar;
	private GameObject TopToolBar;
	private GameObject BottomToolBar;
	/// <summary>
	/// Receives "Fadeout" with a numeric code from SceneMove.
	/// </summary>
	private GameObject NewFadein;
	private GameObject FadeBg;
	/// <summary>
	/// Its collider is enabled to block taps while the menu, the clear or the game-over sequence is
	/// up, and disabled again by MenuOff.
	/// </summary>
	private GameObject Tk2dFadeCollider;

	// メール申し込み
	public string email = "None";
	/// <summary>
	/// Rebuilt in Awake as an escaped subject for the mailto link built in Review.
	/// </summary>
	public string subject;

	// 外部リンク
	private tk2dSprite[] Weltelix = new tk2dSprite[4];
	/// <summary>
	/// WeltelixAction opens the first link for the a-series toy box sprites, the second for b and
	/// the third for c.
	/// </summary>
	private string weltelix_URL01 = "http://partner.example/link1";
	private string weltelix_URL02 = "https://play.google.com/store/apps/details?id=com.example.partnerapp";
	private string weltelix_URL03 = "http://partner.example/link3";

	// レビューオープン
	private string StorURL;
	private string AsobiURL;
	/// <summary>
	/// Hidden the first time a "PopUpReview" request is handled.
	/// </summary>
	public GameObject ReviewPopUpObj;
	private int ReviewDispNum = 0;

	// よく分からないおもちゃ箱　ダミー
	private tk2dSprite YouDummy_01;
	private tk2dSprite YouDummy_02;
	private tk2dSprite YouDummy_03;

	private GameObject CoinBox;
	/// <summary>
	/// Digit sprites for thousands, hundreds, tens and ones, in that order.
	/// </summary>
	private UISprite[] CoinNum_sprt = new UISprite[4];
	/// <summary>
	/// Kept between 0 and 9999 by CoinAdd and CoinRemove, so four digit sprites always suffice.
	/// </summary>
	private int coin_num;

	//
	// カプセルゲームセット
	//

	[System.Serializable]
	public class CapsuleData
	{
		/// <summary>
		/// Parent whose children Capsule_Red, Capsule_Blue, Capsule_Yellow, Capsule_Green,
		/// Capsule_Pink, Capsule_Water and the collection sprites are looked up by name in Awake.
		/// </summary>
		public GameObject Capsule_Up;
		/// <summary>
		/// Order red, blue, yellow, green, pink; CapMachine_Action shows the one at a random index
		/// 0..4.
		/// </summary>
		public GameObject[] Capsule = new GameObject[5];	
		
		/// <summary>
		/// Hitting one of these sends "Roll_Red" or "Roll_Blue" to UpScreenGimmic, which starts
		/// CapMachine_Action.
		/// </summary>
		public GameObject Roll_Red;
		public GameObject Roll_Blue;
		public Animation Roll_Red_anim;
		public Animation Roll_Blue_anim;

		/// <summary>
		/// Talk triggers whose colliders are off while a machine turns; they are looked up only
		/// outside stage 26.
		/// </summary>
		public GameObject RedSerifu;
		public GameObject BlueSerifu;
	}

	public CapsuleData CpD;					// カプセルゲーム用変数

	/// <summary>
	/// On stage 1, while true, the next red machine turn shows the water capsule instead of a
	/// random one and clears this flag.
	/// </summary>
	public bool st01_cap;					// カプセル入手

	public GameObject Capsule_Water;		// 水のカプセル

	/// <summary>
	/// While false, the next crane control charges 100 coins and sets it, so the drop and the left
	/// and right holds share one charge.
	/// </summary>
	public bool Coin_flg;					// コイン
	/// <summary>
	/// Shown when the red or green capsule first unlocks its collection entry; hidden while a
	/// machine turns.
	/// </summary>
	public tk2dSprite Collection_A;			// コレクションA
	public tk2dSprite Collection_B;			// コレクションB
	public bool st03_flg;					// 景品表記
	/// <summary>
	/// Set on stage 25 when the slot starts; UpScreen then restarts the reel music whenever "Slot"
	/// is reopened.
	/// </summary>
	public bool st25_flg;					// スロット稼働

	/// <summary>
	/// While true, closing a minigame skips MiM.ShDOver.
	/// </summary>
	public bool st24_flg;					// ボタンを押したらロックかける用

	/// <summary>
	/// On stage 26, set when the red machine is turned so PreBackBtn reopens it after the capsule
	/// view closes; blue and cre_coin do the same for the blue machine and the crane.
	/// </summary>
	public bool red;	
	public bool blue;
	public bool cre_coin;

	//
	// スロットゲームセット
	//

	[System.Serializable]
	public class SlotData
	{
		/// <summary>
		/// Its collider starts a spin; it stays off while reels turn and comes back on in
		/// Lille_Check or SlotBrake, except on stage 12.
		/// </summary>
		public GameObject Slot_Up;

		/// <summary>
		/// Count of stopped reels in this spin; the third stop runs Lille_Check, which sets it back
		/// to 0.
		/// </summary>
		public int check_cnt;
		public tk2dSprite[] btn_slot = new tk2dSprite[3];
		public GameObject[] Lille = new GameObject[3];
		/// <summary>
		/// Local y of a reel for each symbol index 0..9; for example index 3 puts the reel at y =
		/// -152 and index 9 at y = 100.
		/// </summary>
		public float[] lille_pos =	new float[]{ 36f,-28f,-88f,-152f,-216f,-272f,284f,222f,162f,100f};
		/// <summary>
		/// Current symbol index of each reel, always 0..9; Lille_Check compares these three values.
		/// </summary>
		public int[] lille_cnt = new int[3];
		/// <summary>
		/// Set by a reel's stop button; the reel's coroutine sees it on its next tick and stops
		/// stepping.
		/// </summary>
		public bool[] lille_btn = new bool[3];
	}

	public SlotData SD;						// スロットゲーム用変数

	// ゲージ
	public tk2dSprite btn_gmclose_sprt;
	private GameObject Slot_Lamp_Left;
	private GameObject Slot_Lamp_Right;
	/// <summary>
	/// Five lamps per side, lit one pair at a time by SlotGetAnime.
	/// </summary>
	private tk2dSprite[] Lamp_Left = new tk2dSprite[5];
	private tk2dSprite[] Lamp_Right = new tk2dSprite[5];
	/// <summary>
	/// Coin picture shown when a capsule pays 150 coins and hidden while a capsule machine turns.
	/// </summary>
	private tk2dSprite Coin_Up;

	// 射的ツール
	private tk2dSprite[] Btn_Shooting = new tk2dSprite[2];

	// クレーンツール
	private tk2dSprite[] Btn_Crane = new tk2dSprite[2];

	void Awake()
	{
		// Every lookup here uses GameObject.Find, which returns only active objects, so each name
		// must be active at Awake or the GetComponent calls that follow throw; the buttons hidden
		// by ActiveFalse are hidden only after this has stored them.
		NewFadein = GameObject.Find ( "NewFadeinAnime");
		FadeBg = GameObject.Find ( "FadeBg");
		ToolBar = GameObject.Find ( "ToolBar" );
		TopToolBar = GameObject.Find ( "TopToolbarAnchor" );
		BottomToolBar = GameObject.Find ( "BottomToolbarAnchor" );


		Manager = GameObject.Find ( "Manager" );
		ItemManager = GameObject.Find ( "ItemManager" );
		ClearObj = GameObject.Find ( "ClearObj" );
		IM = GameObject.Find ( "ItemManager" ).GetComponent<ItemManager>();
		CM = GameObject.Find ( "CharacterManager" ).GetComponent<CharacterManager>();
		MiM = GameObject.Find ( "MinigameManager" ).GetComponent<MinigameManager>();
		
		UiCamera = GameObject.Find("UI Camera").GetComponent<UICamera>();

		// ステージセット //
		StageBase = GameObject.Find ( "StageBase" );
		
		for ( int i=0; i<StageSet.Length; i++ )
		{
			// Children must be named Bg01 to Bg08; with i from 0 the name is "Bg0" plus i + 1.
			StageSet [ i ] = StageBase.transform.Find ( "Bg0" + ( i + 1 ) ).gameObject;
		}
		
		// Each stage load starts at background 0, and the local copy is read back from StageStat
		// rather than assumed.
		StageStat.Stage.SetStageState ( 0 );
		
		StagetState = StageStat.Stage.GetStageState();
		
		// 移動前のステージ中央座標
		TempCenterPos = GameObject.Find ( "StageBase" ).transform.localPosition;
		
		// ステージ番号
		StageNum = ( int.Parse( Application.loadedLevelName.Substring ( 2 ) ) );
		
		// ステージ名
		StageNameSprite = GameObject.Find ( "LocationText" ).GetComponent<UISprite>();
		
		// ステージ移動時のギミック位置補正
		stage_gimmic = GameObject.Find ( "Gimmic" );
		// The child count is fixed here, so gimmicks added under Gimmic later are neither matched
		// by Update nor moved when zoomed.
		child_num = stage_gimmic.transform.childCount;
		stage_gimmic_obj = new GameObject[ child_num ];
		gimmic_pos = new Vector3[ child_num ];
			
		for ( int i=0; i<child_num; i++ )
		{
			stage_gimmic_obj[ i ] = stage_gimmic.transform.GetChild ( i ).gameObject;
			// These saved world positions are what the close methods restore.
			gimmic_pos[ i ] = stage_gimmic_obj[ i ].transform.position;
		}
		
		// 拡大表示
		UpscreenCloseBtn = GameObject.Find ( "UpscreenCloseBtn" );
		BtnTapObj = GameObject.Find ( "BtnTap" );
		TextCloseBtn = GameObject.Find("BtnTextClose");
		
		// アイテムセット
		ItemSelectMode = 1;
		
		for ( int i=0; i<ItemUseFocus.Length; i++ )
		{
			// Slot names are numbered from 1 while the array index starts at 0.
			ItemUseFocus[ i ] = GameObject.Find ( "UseItemBox" + ( i + 1 ) ).GetComponent<UISprite>();
			UseItemSprite[ i ] = GameObject.Find ( "UseItem" + ( i + 1 ) ).GetComponent<UISprite>();
		}
		
		// UIボタン
		UiBtn[0] = GameObject.Find ( "BtnLeft" ).GetComponent<UISprite>();
		UiBtn[1] = GameObject.Find ( "BtnRight" ).GetComponent<UISprite>();
		
		// Tk2d フェードコライダー
		Tk2dFadeCollider = GameObject.Find ( "Tk2dFadeCollider" );
		
		// メニュー表示
		Menu = ToolBar.transform.Find ( "MenuAnchor" ).gameObject;
		
		MenuBtn = GameObject.Find ( "btn_menu" ).GetComponent<UISprite> ();
		BtnClose = Menu.transform.Find ( "MenuTopBase/btn_close" ).GetComponent<UISprite>();
		
		StageNumSprite_10 = Menu.transform.Find ( "MenuTopBase/MenuStNum10" ).gameObject.GetComponent<UISprite>();
		StageNumSprite_1  = Menu.transform.Find ( "MenuTopBase/MenuStNum1"  ).gameObject.GetComponent<UISprite>();
		
		// Shows the stage number as two digit sprites, for example 7 as 0 and 7, 15 as 1 and 5,
		// and 23 as 2 and 3.
		if ( StageNum < 10 )
		{
			StageNumSprite_10.spriteName = "start_number_0";
			StageNumSprite_1.spriteName = "start_number_" + StageNum;
		}
		
		else if( StageNum > 9 && StageNum < 20 )
		{
			StageNumSprite_10.spriteName = "start_number_1";
			StageNumSprite_1.spriteName = "start_number_" + ( StageNum - 10 );
		}
		
		else if( StageNum >= 20 )
		{
			StageNumSprite_10.spriteName = "start_number_2";
			StageNumSprite_1.spriteName = "start_number_" + ( StageNum - 20 );
		}
		
		// ヒント表示
		HintObj = GameObject.Find ( "HintCloseBtn" ).GetComponent<AdWebViewMenu>();
		// The hint content is chosen from the stage number once, at load.
		HintObj.HintShow ( StageNum );
		HintCloseBtnObj = GameObject.Find ( "HintCloseBtn" );
		
		// テキスト表示
		TextLabel = GameObject.Find ( "Text" ).GetComponent<UILabel>();
		TextFrame = GameObject.Find( "TextFrameBase" );
		
		// Review関連 //
		
		ReviewDispNum = PlayerPrefs.GetInt ( "reviewdisp", 0 );
		
		// The store link comes from the PlayerPrefs key "reviewurl", with a built-in fallback when
		// the key is unset.
		StorURL = PlayerPrefs.GetString ( "reviewurl", "http://store.example/review" );
		
		email = "report@game.example";
		subject = "GameCenter：不具合報告";
		
		subject = WWW.EscapeURL(subject).Replace("+" , "%20");
		subject += "ver104";
		
		AsobiURL = "http://apps.example/more";

		
		// おもちゃ箱
		
		Weltelix[0] = StageSet[3].transform.Find ( "Weltelix/Weltelix_01" ).gameObject.GetComponent<tk2dSprite>();
		// The first three toy boxes and their dummies are children of the fourth background,
		// StageSet[3].
		Weltelix[1] = StageSet[3].transform.Find ( "Weltelix/Weltelix_02" ).gameObject.GetComponent<tk2dSprite>();
		Weltelix[2] = StageSet[3].transform.Find ( "Weltelix/Weltelix_03" ).gameObject.GetComponent<tk2dSprite>();
		
		// よく分からないおもちゃ箱　ダミー
		YouDummy_01 = StageSet[3].transform.Find ( "Weltelix/Yuu_Dummy01" ).gameObject.GetComponent<tk2dSprite>();
		YouDummy_02 = StageSet[3].transform.Find ( "Weltelix/Yuu_Dummy02" ).gameObject.GetComponent<tk2dSprite>();
		YouDummy_03 = StageSet[3].transform.Find ( "Weltelix/Yuu_Dummy03" ).gameObject.GetComponent<tk2dSprite>();
		
		
		// よく分からないおもちゃ箱　出現テクスチャー変更
		// Stageの進行とともに、おもちゃハコのテクスチャを帰るロジック
		if( StageNum < 7 )
		{
			// Stages below 7 show a, b, c; stages 7 to 13 show b, c, a; stages above 14 show c, a,
			// b, and each dummy gets the _2 sprite of the same letter. Stage 14 matches no branch
			// and keeps the sprites set in the scene.
			Weltelix[0].SetSprite ( "yudou_a_1" );
			Weltelix[1].SetSprite ( "yudou_b_1" );
			Weltelix[2].SetSprite ( "yudou_c_1" );
			
			YouDummy_01.SetSprite ( "yudou_a_2" );
			YouDummy_02.SetSprite ( "yudou_b_2" );
			YouDummy_03.SetSprite ( "yudou_c_2" );
		}
			
		else if ( StageNum < 14 )
		{
			Weltelix[0].SetSprite ( "yudou_b_1" );
			Weltelix[1].SetSprite ( "yudou_c_1" );
			Weltelix[2].SetSprite ( "yudou_a_1" );
			
			YouDummy_01.SetSprite ( "yudou_b_2" );
			YouDummy_02.SetSprite ( "yudou_c_2" );
			YouDummy_03.SetSprite ( "yudou_a_2" );
		}
		
		else if ( StageNum > 14 )
		{
			Weltelix[0].SetSprite ( "yudou_c_1" );
			Weltelix[1].SetSprite ( "yudou_a_1" );
			Weltelix[2].SetSprite ( "yudou_b_1" );
			
			YouDummy_01.SetSprite ( "yudou_c_2" );
			YouDummy_02.SetSprite ( "yudou_a_2" );
			YouDummy_03.SetSprite ( "yudou_b_2" );
		}
		
		
		// The fourth toy box belongs to the seventh background, StageSet[6].
		Weltelix[3] = StageSet[6].transform.Find ( "Vendor/Weltelix_04" ).gameObject.GetComponent<tk2dSprite>();
		
		// ステージのたびにお面をランダムで
		int rand = Random.Range ( 0, 3 );
			// Random.Range with int bounds excludes the upper bound, so rand is 0, 1 or 2 and
			// exactly one branch applies.
			if( rand == 0 )
			{
			    Weltelix[3].SetSprite ( "yudou_a_2" );
			}
			
			else if( rand == 1 )
			{
			    Weltelix[3].SetSprite ( "yudou_b_2" );
			}
			
			else if( rand == 2 )
			{
			    Weltelix[3].SetSprite ( "yudou_c_2" );
			}
    
    	//
		// コインBOX
		//
		
		CoinBox = GameObject.Find ( "CoinBox" );
		
		// Stored in the same thousands-to-ones order that the divisors in CoinSet, CoinAdd and
		// CoinRemove assume.
		CoinNum_sprt[0] = CoinBox.transform.Find ( "CoinNum/CoinNum1" ).gameObject.GetComponent<UISprite>();
		CoinNum_sprt[1] = CoinBox.transform.Find ( "CoinNum/CoinNum2" ).gameObject.GetComponent<UISprite>();
		CoinNum_sprt[2] = CoinBox.transform.Find ( "CoinNum/CoinNum3" ).gameObject.GetComponent<UISprite>();
		CoinNum_sprt[3] = CoinBox.transform.Find ( "CoinNum/CoinNum4" ).gameObject.GetComponent<UISprite>();
		
		// 初期設定
		CoinSet ();
		
		//
		// カプセルゲーム
		//

		CpD.Roll_Red = GameObject.Find ( "Roll_Red" ) ;
		CpD.Roll_Blue = GameObject.Find ( "Roll_Blue" ) ;

		// CapMachine_Action plays the clips "CapRed_Roll" and "CapBlue_Roll" on these.
		CpD.Roll_Red_anim = GameObject.Find ( "CapMachine_Red" ).GetComponent<Animation>() ;
		CpD.Roll_Blue_anim = GameObject.Find ( "CapMachine_Blue" ).GetComponent<Animation>() ;

		CpD.Capsule_Up = GameObject.Find ( "Capsule_Up" );

		CpD.Capsule[0] = CpD.Capsule_Up.transform.Find ( "Capsule_Red" ).gameObject;
		CpD.Capsule[1] = CpD.Capsule_Up.transform.Find ( "Capsule_Blue" ).gameObject;
		CpD.Capsule[2] = CpD.Capsule_Up.transform.Find ( "Capsule_Yellow" ).gameObject;
		CpD.Capsule[3] = CpD.Capsule_Up.transform.Find ( "Capsule_Green" ).gameObject;
		CpD.Capsule[4] = CpD.Capsule_Up.transform.Find ( "Capsule_Pink" ).gameObject;

		// Stage 26 skips these lookups; the machine code below checks the same condition before
		// touching the talk triggers.
		if ( StageNum != 26 )
		{
			CpD.RedSerifu = GameObject.Find ( "Red_Serifu" );
			CpD.BlueSerifu = GameObject.Find ( "Blue_Serifu" );
		}

		// The water capsule is shown only by CapMachine_Action, on stage 1 and on stages 8 and 18.
		Capsule_Water = CpD.Capsule_Up.transform.Find ( "Capsule_Water" ).gameObject;

		//
		// スロットゲーム
		//

		SD.Slot_Up = GameObject.Find ( "Slot_Up" );
		
		// Stop buttons for reels 1 to 3, indexed 0 to 2, matching the reels found below.
		SD.btn_slot[0] =  SD.Slot_Up.transform.Find ( "Slot_Btn/Slot_Btn_01" ).gameObject.GetComponent<tk2dSprite>();
		SD.btn_slot[1] =  SD.Slot_Up.transform.Find ( "Slot_Btn/Slot_Btn_02" ).gameObject.GetComponent<tk2dSprite>();
		SD.btn_slot[2] =  SD.Slot_Up.transform.Find ( "Slot_Btn/Slot_Btn_03" ).gameObject.GetComponent<tk2dSprite>();
		
		SD.Lille[0] = SD.Slot_Up.transform.Find ( "Lille/Lille_01" ).gameObject;
		SD.Lille[1] = SD.Slot_Up.transform.Find ( "Lille/Lille_02" ).gameObject;
		SD.Lille[2] = SD.Slot_Up.transform.Find ( "Lille/Lille_03" ).gameObject;

		// 収集物
		if ( StageNum != 26 )
		{
			Collection_A = CpD.Capsule_Up.transform.Find ( "Collection_A" ).gameObject.GetComponent<tk2dSprite>();
			Collection_B = CpD.Capsule_Up.transform.Find ( "Collection_B" ).gameObject.GetComponent<tk2dSprite>();
		}

		Slot_Lamp_Left = GameObject.Find ( "Slot_Lamp_Left" );
		Slot_Lamp_Right = GameObject.Find ( "Slot_Lamp_Right" );

		for( int i = 0; i < Lamp_Left.Length; i++ )
		{
			// Lamps are named with suffixes _01 to _05 on each side.
			Lamp_Left[i] = Slot_Lamp_Left.transform.Find ( "Slot_Lamp_Left_0" + (i+1) ).gameObject.GetComponent<tk2dSprite>();
			Lamp_Right[i] = Slot_Lamp_Right.transform.Find ( "Slot_Lamp_Right_0" + ( i + 1 ) ).gameObject.GetComponent<tk2dSprite>();
		}

		Coin_Up = GameObject.Find ( "Coin_Up" ).GetComponent<tk2dSprite>();

		//　射的ツール

		Btn_Shooting[0] = GameObject.Find ( "Btn_A" ).GetComponent<tk2dSprite>();
		Btn_Shooting[1] = GameObject.Find ( "Btn_B" ).GetComponent<tk2dSprite>();

		// クレーンツール

		Btn_Crane[0] = GameObject.Find ( "btn_a" ).GetComponent<tk2dSprite>();
		Btn_Crane[1] = GameObject.Find ( "btn_b" ).GetComponent<tk2dSprite>();

	}
	
	void Start ( )
	{
		AdManager.Instance.BannerShow(string.Empty);
		AdManager.Instance.IconShow("メニューアイコン");
		
		// ActiveFalse runs after a 0.001 s delay, so these objects are hidden only after the
		// lookups in Awake and Start have stored them.
		Invoke ( "ActiveFalse", 0.001f );
		// Shows Bg01 and sets the location text for it.
		StageSetUp ( );
	}
	
	void Update ( )
	{
		// Mouse path: one 3D raycast from the main camera. A single hit name may pass several of
		// the checks below, and every hit name also goes to UpScreenGimmic.
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

			if (Physics.Raycast(ray, out hit, Mathf.Infinity))
			{
				// Hitting any gimmick child opens its zoomed view; UpScreen ignores the call while
				// another view holds the lock.
				for ( int i = 0; i < child_num; i++ )
				{
					if ( hit.transform.name == "" + stage_gimmic_obj[ i ].name )
					{
						UpScreen ( hit.transform.name );
					}
				}
				
				// A name such as "Item3" sends frame 3 as "ItemGet". The length check ensures at
				// least one character follows "Item", and that text must be digits or int.Parse
				// throws.
				if ( hit.transform.name.Length >= 5 && hit.transform.name.Substring ( 0, 4 ) == "Item" )
				{
					int ItemFrame = int.Parse ( hit.transform.name.Substring ( 4 ) );
					ItemManager.SendMessage ( "ItemGet", ItemFrame );
				}

				if ( hit.transform.name == "BtnLeft" )
				{
					LeftMove ();
				}
				
				if ( hit.transform.name == "BtnRight" )
				{
					RightMove ();
				}
				
				if ( hit.transform.name == "UpscreenCloseBtn" )
				{
					// BackBtnStr holds whatever name the last successful open recorded.
					BackBtnOnMouseDown ( BackBtnStr );
				}
				
				// ゲージ終了
				if ( hit.transform.name == "btn_gmclose" )
				{
					
					// Closing a minigame runs PreBackBtn to close the view, ShDOver to end
					// shooting unless st24_flg is set, and SlotBrake to stop the reels.
					PreBackBtn();

					if ( st24_flg )
					{
					}
					else
					{
						MiM.ShDOver ( );
					}

					AudioController.Play("btn_tenkey");
					SlotBrake ( );
				}
				
				if ( hit.transform.name == "Weltelix_No" )
				{	
					PreBackBtn();
				}
				
				if ( hit.transform.name == "Weltelix01_Yes" )
				{
					// The link follows the sprite currently shown on the box, not the button
					// number, because the sprites rotate by stage in Awake.
					WeltelixAction ( Weltelix[0].GetCurrentSpriteDef().name );
				}
				
				if ( hit.transform.name == "Weltelix02_Yes" )
				{
					WeltelixAction ( Weltelix[1].GetCurrentSpriteDef().name );
				}
				
				if ( hit.transform.name == "Weltelix03_Yes" )
				{
					WeltelixAction ( Weltelix[2].GetCurrentSpriteDef().name );
				}
				
				if ( hit.transform.name == "Weltelix04_Yes" )
				{
					WeltelixAction ( Weltelix[3].GetCurrentSpriteDef().name );
				}
				
				if ( hit.transform.name == "HintCloseBtn" )
				{
					GoHintClose ();
				}
				
				// Called for every 3D hit, whether or not the name has a case there, since it also
				// forwards the name to Manager.
				UpScreenGimmic ( hit.transform.name );
				
			}

			// The 2D overlap test only logs what lies under the pointer.
			Vector3 mouse = UiCamera.camera.ScreenToWorldPoint ( Input.mousePosition );
			Collider2D col2d = Physics2D.OverlapPoint ( mouse );
			
			if ( col2d )
			{
				Transform objectHit = col2d.transform;
				print("2D Hit Name =======" + objectHit);
			}
		}
		
		// iPhoneの時は、タップ
		if ( Input.touchCount > 0 )
		{
			// Touch path: it reacts only to colliders tagged "Touch", that is the crane and
			// shooting controls, and it branches on the touch phase.
			foreach ( Touch touch in Input.touches )
			{
				Ray ray = Camera.main.ScreenPointToRay ( touch.position );
				RaycastHit hit;
				
				if ( Physics.Raycast ( ray, out hit, Mathf.Infinity ) && hit.collider.tag == "Touch" )
				{

					if ( touch.phase == TouchPhase.Began )
					{
						if ( hit.transform.name == "btn_a" )
						{
							// btn_gmclose cannot be hit from the moment the crane drops until
							// something turns its collider back on.
							btn_gmclose_sprt.collider.enabled = false;
							
							// コインを使った時のみ発動
							if ( !Coin_flg )
							{
								// The first crane control of a session charges 100 coins, and
								// Coin_flg stops the drop and the left and right holds from
								// charging again.
								Coin_flg = true;
								CoinRemove ( 100 );
							}
								
							// Code 3 flashes crane button A; CraneAction is a MinigameManager
							// coroutine run on this component.
							StartCoroutine ( "BtnPushAnim" , 3 );
							StartCoroutine ( MiM.CraneAction() );
						}
						
						if ( hit.transform.name == "Btn_A" )
						{
							// Fires a shot and flashes shooting button A with code 1.
							MiM.PlayerBullet();
							StartCoroutine ( "BtnPushAnim" , 1 );
						}
						
					}

					// Stationary is reported on every frame a finger rests without moving, so
					// movement repeats for as long as a button is held.
					if ( touch.phase == TouchPhase.Stationary )
					{					
						if ( hit.transform.name == "btn_left" )
						{							
							// コインを使った時のみ発動
							if ( !Coin_flg )
							{
								Coin_flg = true;
								CoinRemove ( 100 );
							}
							
							MiM.CraneMove ( "left" );
						}
						
						// コインを使った時のみ発動
						if ( hit.transform.name == "btn_right" )
						{
							
							if ( !Coin_flg )
							{
								Coin_flg = true;
								CoinRemove ( 100 );
							}
							
							MiM.CraneMove ( "right" );
						}
	
						if ( hit.transform.name == "Btn_Left" )
						{
							MiM.PlayerMove ( "left" );
							// PlayMusic is called on each held frame, and the Ended branch stops
							// the music on release.
							AudioController.PlayMusic ( "crane_move" );

						}
						
						if ( hit.transform.name == "Btn_Right" )
						{
							MiM.PlayerMove ( "right" );
							AudioController.PlayMusic ( "crane_move" );
						}

					}

					if ( touch.phase == TouchPhase.Ended )
					{
					    
						// On release the player moves one more step and the movement music stops.
						if ( hit.transform.name == "Btn_Left" )
						{
							MiM.PlayerMove ( "left" );
							AudioController.StopMusic ( );
						}
						
						if ( hit.transform.name == "Btn_Right" )
						{
							MiM.PlayerMove ( "right" );
							AudioController.StopMusic ( );
						}
					}
				}
			}
		}
		
		
		// シューティング系
		if ( !MiM.ShD.StartScreen.gameObject.activeSelf )
		{
			// Runs each frame once the shooting start screen is hidden. Stage 5 skips bullet
			// checks and enemy fire here, other stages run them only while beam_cnt is below
			// beam_safe, and the clear check runs either way.
			if ( StageNum == 5 )
			{
				
			}
			
			else
			{
				if ( MiM.ShD.beam_cnt < MiM.ShD.beam_safe )
				{
					MiM.BulletCheck ( );
					MiM.EnemyFire();
				}
			}
			
			MiM.ShD_ClearCheck();
		}
		

	}
	
	//
	// シーン移動
	//

	public void GoHome()
	{
		AudioController.Play ( "btn_tap" );
		AdManager.Instance.RectangleHide(string.Empty);
		
		// SceneMove turns "title" into fade code 5.
		SceneMove ( "title" );		

	}
	
	public void GoMenuOpen()
	{
		AudioController.Play ( "btn_tap" );
		MenuOn ( );
	}
	
	public void GoMenuClose()
	{
		AudioController.Play ( "btn_tap" );
		MenuOff ( );
	}
	
	public void GoHintOpen()
	{
		AudioController.Play ( "btn_tap" );
		// The menu is hidden while the hint is up, and GoHintClose shows it again.
		HintOn ( );
		Menu.SetActive ( false );
	}
	
	public void GoHintClose()
	{
		AudioController.Play ( "btn_tap" );
		// The menu's close button stays disabled until MenuRate runs 0.5 s later.
		BtnClose.collider2D.enabled = false;
		HintOff ( );
		Menu.SetActive ( true );
		AdManager.Instance.BannerHide( string.Empty );
		AdManager.Instance.IconHide("メニューアイコン");
		
		Invoke ( "MenuRate", 0.5f );
	}
	
	void MenuRate()
	{
		BtnClose.collider2D.enabled = true;
	}

	public void GoOpening ( )
	{
		AudioController.Play ( "btn_tap" );
		// Loads the scene directly, without the fade used by SceneMove.
		Application.LoadLevel ( "Opening" );
	}
	
	public void GoNext()
	{
		AudioController.Play ( "btn_tap" );
		AdManager.Instance.RectangleHide(string.Empty);
		
		SceneMove ( "next" );		

	}
	
	public void GoRetry()
	{
		AudioController.Play ( "btn_tap" );
		AdManager.Instance.RectangleHide(string.Empty);
		
		SceneMove ( "retry" );
	}
	
	
	public void GoSelect()
	{
		AudioController.Play ( "btn_tap" );
		AdManager.Instance.RectangleHide(string.Empty);
		
		SceneMove ( "StageSelect" );
	}
	
	public void GoReview()
	{
		AudioController.Play ( "btn_tap" );
		Review ( "Review" );
	}
	
	public void GoReport()
	{
		AudioController.Play ( "btn_tap" );
		Review ( "Report" );
	}
	public void GoAsobi()
	{
		AudioController.Play ( "btn_tap" );
		Application.OpenURL( AsobiURL ); 
	}
	
	public void GoCollection()
	{
		AudioController.Play ( "btn_tap" );
		// Loading st26 makes StageNum 26 in that scene, which turns on the stage-26 branches
		// throughout this class.
		Application.LoadLevel ( "st26" );
		AdManager.Instance.RectangleHide(string.Empty);
	}
	
	//
	// ステージ制御
	//
	
	void ScaleUpStat ( bool stat )
	{

	}
	
	/// <summary>
	/// ステージセットアップ
	/// </summary>
	void StageSetUp ()
	{
		// Awake already set the state to 0, so StageMove hides and then shows Bg01; the other
		// backgrounds keep the active state set in the scene.
		StageWarp ( "Bg01" );
		Debug.Log ( "Stage Load Default" );
	}
	
	/// <summary>
	/// ステージ移動
	/// </summary>
	public void RightMove()
	{
		AudioController.Play ( "btn_tap" );
		// Movement happens only on floor 0 and when not scaled up. Each step raises the state by
		// one and sets the location sprite to the new state plus one: state 3 becomes 4 with
		// "location_text_05", and 7 wraps to 0 with "location_text_01".
		if ( FloorNum == 0 )
		{
			if ( !ScaleUp )
			{
				// Read before the change so StageMove can hide the background being left.
				PrevStageState = StageStat.Stage.GetStageState();
			
				switch ( StagetState )
				{
				case 0:
					StageNameSprite.spriteName = "location_text_02";
					StageStat.Stage.SetStageState ( 1 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 1:
					StageNameSprite.spriteName = "location_text_03";
					StageStat.Stage.SetStageState ( 2 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 2:
					StageNameSprite.spriteName = "location_text_04";
					StageStat.Stage.SetStageState ( 3 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 3:
					StageNameSprite.spriteName = "location_text_05";
					StageStat.Stage.SetStageState ( 4 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 4:
					StageNameSprite.spriteName = "location_text_06";
					StageStat.Stage.SetStageState ( 5 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 5:
					StageNameSprite.spriteName = "location_text_07";
					StageStat.Stage.SetStageState ( 6 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 6:
					StageNameSprite.spriteName = "location_text_08";
					StageStat.Stage.SetStageState ( 7 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 7:
					StageNameSprite.spriteName = "location_text_01";				
					StageStat.Stage.SetStageState ( 0 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				default:
					// Reached only for a state outside 0..7, which is logged and not changed.
					Debug.Log ( "Stage Load Error ----> Staget = " + StagetState );
					break;
				}
				
				StagetState = StageStat.Stage.GetStageState ();
				StageMove( PrevStageState );
				
			}
		}
	}
	
	/// <summary>
	/// ステージ移動
	/// </summary>
	public void LeftMove()
	{
		AudioController.Play ( "btn_tap" );
		// Mirror of RightMove: each step lowers the state by one, and 0 wraps to 7 with
		// "location_text_08".
		if ( FloorNum == 0 )
		{
			if ( !ScaleUp )
			{
				PrevStageState = StageStat.Stage.GetStageState();
				
				switch ( StagetState )
				{
				case 0:
					StageNameSprite.spriteName = "location_text_08";				
					StageStat.Stage.SetStageState ( 7 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 1:
					StageNameSprite.spriteName = "location_text_01";				
					StageStat.Stage.SetStageState ( 0 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 2:
					StageNameSprite.spriteName = "location_text_02";
					StageStat.Stage.SetStageState ( 1 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 3:
					StageNameSprite.spriteName = "location_text_03";
					StageStat.Stage.SetStageState ( 2 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 4:
					StageNameSprite.spriteName = "location_text_04";
					StageStat.Stage.SetStageState ( 3 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 5:
					StageNameSprite.spriteName = "location_text_05";
					StageStat.Stage.SetStageState ( 4 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 6:
					StageNameSprite.spriteName = "location_text_06";
					StageStat.Stage.SetStageState ( 5 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				case 7:
					StageNameSprite.spriteName = "location_text_07";
					StageStat.Stage.SetStageState ( 6 );
					StagetState = StageStat.Stage.GetStageState();
					break;
					
				
				default:
					Debug.Log ( "Stage Load Error ----> Staget = " + StagetState );
					break;
				}
			
				StagetState = StageStat.Stage.GetStageState ();
				StageMove ( PrevStageState );
			}
		}
	}
	
	/// <summary>
	/// ステージ移動
	/// 移動前のステージを非表示にし、現在のステージを表示する
	/// </summary>
	/// <param name="prevstage">Prevstage.</param>
	private void StageMove ( int prevstage )
	{
		// Hides the previous background before showing the current one, so when both are the same
		// index that background ends up shown.
		if ( !slide_on_flag )
		{
			StageSet[ prevstage ].SetActive ( false );
			StageSet[ StagetState ].SetActive ( true );
		}
	}
	
	//
	// アイテムボタン制御
	//
	
	/// <summary>
	/// アイテム選択モード
	/// </summary>
	/// <param name="SelectMode">Select mode.</param>
	private void SelectMode ( int SelectMode )
	{
		// Only this changes the mode after Awake sets it to 1.
		ItemSelectMode = SelectMode;
	}
	
	/// <summary>
	/// アイテム選択
	/// </summary>
	/// <param name="ItemFrame">Item frame.</param>
	private void UseItemFrame ( int ItemFrame )
	{		
		// Modes 1 to 4 all use single selection; any other value goes to MultipleItemSelect, whose
		// body is empty.
		switch ( ItemSelectMode )
		{
		case 1:
			SingleItemSelect ( ItemFrame );
			break;
			
		case 2:
			SingleItemSelect ( ItemFrame );
			break;
			
		case 3:
			SingleItemSelect ( ItemFrame );
			break;
			
		case 4:
			SingleItemSelect ( ItemFrame );
			break;
		
		default:
			MultipleItemSelect ( ItemFrame );
			break;
		}
	}
	
	void MultipleItemSelect ( int ItemFrame )
	{
		
	}
	
	/// <summary>
	/// シングル選択モードの実装
	/// </summary>
	/// <param name="ItemFrame">Item frame.</param>
	void SingleItemSelect ( int ItemFrame )
	{
		// どのアイテムも押されていない時は、押下状態に
		if( ItemPush [ ItemFrame-1 ] == false )
		{
			// ItemFrame is the slot number 1..4. Taps move a slot through three states: the first
			// lights it, the second opens its item view, the third clears it. Lighting a slot
			// turns off every other lit slot and tells Manager "ItemUseFlgOff" with that slot's
			// item name.
			AudioController.Play ( "item_get" );
			for ( int i = 0; i < ItemUseFocus.Length; i++ )
			{
				// 押下中はそのほかのアイテムBoxを元に戻す
				if ( ItemUseFocus[ i ].GetAtlasSprite().name == "item_box_on" && i != ItemFrame - 1 )
				{
					ItemUseFocus[ i ].spriteName = "item_box_off";
					ItemPush[ i ] = false;
					ItemUp [ i ] = false;
					Manager.SendMessage ( "ItemUseFlgOff", UseItemSprite[ i ].GetAtlasSprite().name );
				}
			}
			ItemUseFocus [ ItemFrame - 1 ].spriteName = "item_box_on";
			ItemPush [ ItemFrame - 1 ] = true;
		}
		
		// 押された時には、UPスクリーン
		else if ( ( ItemPush [ 0 ] == true && ItemUp[ 0 ] == false )  ||
		          ( ItemPush [ 1 ] == true && ItemUp[ 1 ] == false )  ||
		          ( ItemPush [ 2 ] == true && ItemUp[ 2 ] == false )  ||
		          ( ItemPush [ 3 ] == true && ItemUp[ 3 ] == false ) )
		{
			// Because lighting a slot clears the others, normally only the tapped slot is pushed,
			// so these tests on any slot reflect the tapped one; for example a second tap on slot
			// 2 finds ItemPush[1] true and ItemUp[1] false and opens the view.
			string ItemName = UseItemSprite[ ItemFrame - 1 ].GetAtlasSprite().name;
			ItemUpScreen ( ItemName );
			// 押下中はそのほかのアイテムBoxを元に戻す
			for ( int i = 0; i < ItemUseFocus.Length; i++ )
			{
				if ( ItemUseFocus[ i ].GetAtlasSprite().name == "item_box_on" && i != ItemFrame - 1 )
				{
					ItemUseFocus[ i ].spriteName = "item_box_off";
					ItemPush[ i ] = false;
					ItemUp [ i ] = false;
					Manager.SendMessage ( "ItemUseFlgOff", UseItemSprite[ i ].GetAtlasSprite().name );
				}
			}
			ItemUseFocus [ ItemFrame - 1 ].spriteName = "item_box_on";
			ItemUp[ ItemFrame - 1 ] = true;
			ItemPush [ ItemFrame - 1 ] = true;
		}
		
		// 押された時には、押下状態の解除
		else if ( ( ItemPush [ 0 ] == true && ItemUp[ 0 ] == true )  ||
		          ( ItemPush [ 1 ] == true && ItemUp[ 1 ] == true )  ||
		          ( ItemPush [ 2 ] == true && ItemUp[ 2 ] == true )  ||
		          ( ItemPush [ 3 ] == true && ItemUp[ 3 ] == true ) )
		{
			// Third tap: the slot goes dark, and the loop resets both flags on every dark slot
			// that still shows an item.
			ItemUseFocus [ ItemFrame - 1 ].spriteName = "item_box_off";
			ItemPush [ ItemFrame - 1 ] = false;
			ItemUp[ ItemFrame - 1 ] = false;

			for ( int i = 0; i < ItemUseFocus.Length; i++ )
			{
				if ( ItemUseFocus[ i ].GetAtlasSprite().name == "item_box_off" && UseItemSprite[ i ].enabled == true )
				{
					ItemPush[ i ] = false;
					ItemUp[ i ] = false;
				}
			}
		}
		
	}
	
	/// <summary>
	/// シングルモード中のアイテム表示切替
	/// </summary>
	/// <param name="ItemFrame">Item frame.</param>
	void FrameChange ( int ItemFrame )
	{
		// When the given slot is lit, it is cleared and its icon hidden. The loop then resets the
		// flags of dark slots with visible icons; the enabled assignment leaves those icons as
		// they were.
		if ( ItemUseFocus [ ItemFrame - 1 ].GetAtlasSprite().name == "item_box_on" )
		{
			ItemUseFocus [ ItemFrame - 1 ].spriteName = "item_box_off";
			ItemPush [ ItemFrame - 1 ] = false;
			ItemUp[ ItemFrame - 1 ] = false;
			
			UseItemSprite [ ItemFrame - 1 ].enabled = false;
		}

		for ( int i = 0; i < ItemUseFocus.Length; i++ )
		{
			if ( ItemUseFocus[ i ].GetAtlasSprite().name == "item_box_off" && UseItemSprite[ i ].enabled == true )
			{
				UseItemSprite[ i ].enabled = true;
				ItemPush[ i ] = false;
				ItemUp[ i ] = false;
			}
		}
	}
	
	/// <summary>
	/// アイテム取得初期設定
	/// </summary>
	private void ItemGetCheck()
	{
		// When some lit slot shows an item, the collider of every dark slot with a visible item is
		// turned off, so only the selected item stays tappable.
		for ( int i = 0; i < ItemUseFocus.Length; i++ )
		{
			if ( ItemUseFocus[ i ].GetAtlasSprite().name == "item_box_on" && UseItemSprite[ i ].enabled == true )
			{
				for ( int j = 0; j < ItemUseFocus.Length; j++ )
				{
					if ( ItemUseFocus[ j ].GetAtlasSprite().name == "item_box_off" && UseItemSprite[ j ].enabled == true )
					{
						UseItemSprite[ j ].collider.enabled = false;
					}
				}
			}
		}
	}
	
	//
	// 拡大画面
	//

	/// <summary>
	/// ギミックアップスクリーン実装
	/// </summary>
	/// <param name="UpScreenName">Up screen name.</param>
	public void UpScreen ( string UpScreenName )
	{	
		// Set even when the lock below turns the call away.
		UpscreenOn_flg = true;
		
		// Opens only when no view holds the lock; a call while another view is open changes
		// nothing beyond the flag.
		if ( UpScreenNameString == string.Empty )
		{
			AudioController.Play ( "up_default" );
			
			// Picks the closing control. Games close through btn_gmclose and toy boxes through
			// Weltelix_No, both handled in Update; stage 26 has its own close button; anything
			// else uses the shared UpscreenCloseBtn. On stage 25 after the slot has run, opening
			// "Slot" restarts the reel music.
			if ( st25_flg && UpScreenName == "Slot" )
			{
				AudioController.PlayMusic("slot_roll");
			}
			
			else if ( UpScreenName == "CraneGame" || UpScreenName == "ShootingGame" || UpScreenName == "Slot"  )
			{
				Debug.Log ( "Use btn_gmclose" );
			}
			
			else if ( UpScreenName == "Weltelix_01" || UpScreenName == "Weltelix_02" || UpScreenName == "Weltelix_03" || UpScreenName == "Weltelix_04" )
			{
				Debug.Log ( "Use Weltelix_No" );
			}
			
			else if ( StageNum == 26 )
			{
				Debug.Log ( "Use btn_miniclose" );
			}
			
			else
			{
				UpscreenCloseBtn.SetActive ( true );
			}
			
			// Recording the name takes the lock until BackBtnOnMouseDown clears it.
			UpScreenNameString = UpScreenName;

			AdManager.Instance.NendBannerShow("下段バナーUP");
			AdManager.Instance.NendBannerHide("下段バナー");

			BackBtnStr = UpScreenName;
			
			// Hides the left and right arrows so the background cannot change while a view is
			// open.
			UiBtn[ 0 ].gameObject.SetActive ( false );
			UiBtn[ 1 ].gameObject.SetActive ( false );
			
			ScaleUpStat ( false );
			
			for ( int i = 0; i < stage_gimmic_obj.Length; i++ )
			{
				if ( UpScreenName == stage_gimmic_obj[ i ].name )
				{
					// Only the first child with this name moves, to the center's x and y with its
					// current z; if no child matches, nothing moves but the view still holds the
					// lock.
					stage_gimmic_obj [ i ].transform.position = new Vector3 ( TempCenterPos.x, TempCenterPos.y, stage_gimmic_obj[ i ].transform.position.z );
					break;
				}
			}
		}
	}

	/// <summary>
	/// テキストアップスクリーン実装
	/// </summary>
	/// <param name="UpScreenName">Up screen name.</param>
	public void TextUp ( string UpScreenName )
	{
		// Same lock as UpScreen, but it also shows the character face, shows no close button, and
		// takes z from the saved position.
		TextscreenOn_flg = true;
		
		if ( UpScreenNameString == string.Empty )
		{
			UpScreenNameString = UpScreenName;

			CM.CharaFaceOn ( );

			AdManager.Instance.NendBannerShow("下段バナーUP");
			AdManager.Instance.NendBannerHide("下段バナー");
			
			BackBtnStr = UpScreenName;
			
			UiBtn[ 0 ].gameObject.SetActive ( false );
			UiBtn[ 1 ].gameObject.SetActive ( false );
			
			ScaleUpStat ( false );
			
			for ( int i = 0; i < stage_gimmic_obj.Length; i++ )
			{
				if ( UpScreenName == stage_gimmic_obj[ i ].name )
				{
					stage_gimmic_obj [ i ].transform.position = new Vector3 ( TempCenterPos.x, TempCenterPos.y, gimmic_pos[ i ].z );
					break;
				}
			}
		}
	}

	/// <summary>
	/// キャラクター閉じる
	/// </summary>
	public void PreBackBtn()
	{
		
		// Minigame views play a different closing sound from other views.
		if ( UpScreenNameString == "CraneGame" || UpScreenNameString == "ShootingGame" || UpScreenNameString == "Slot" )
		{
			AudioController.Play ( "up_game" );
		}
		
		else
		{
			AudioController.Play ( "up_close" );
		}

		// Both branches close the view. On stage 26 one machine is then reopened per call, checked
		// in the order red, blue, crane, and its flag is cleared; for example after a red capsule,
		// closing reopens CapMachine_Red for another turn.
		if ( StageNum != 26 )
		{
			BackBtnOnMouseDown ( UpScreenNameString );
		}

		else
		{
			BackBtnOnMouseDown ( UpScreenNameString );

			// キャラクター再出現
			if ( red == true )
			{
				red = false;
				UpScreen ( "CapMachine_Red" );
			}

			else if ( blue == true )
			{
				blue = false;
				UpScreen ( "CapMachine_Blue" );
			}

			else if ( cre_coin == true )
			{
				cre_coin = false;
				UpScreen ( "CraneGame" );
			}

		}

	}

	/// <summary>
	/// テキストでの戻るボタン
	/// </summary>
	/// <param name="BackBtnName">Back button name.</param>
	public void BackBtnOnMouseDown ( string BackBtnName )
	{
		// Clears all three view flags, brings back the arrows and the lower banner, hides the
		// close button and turns the character face off, whatever name is passed.
		UpscreenOn_flg = false;
		ItemscreenOn_flg = false;
		TextscreenOn_flg = false;
		
		UiBtn [ 0 ].gameObject.SetActive ( true );
		UiBtn [ 1 ].gameObject.SetActive ( true );
		
		AdManager.Instance.NendBannerHide("下段バナーUP");
		AdManager.Instance.NendBannerShow("下段バナー");
		
		ScaleUpStat ( true );
		
		UpscreenCloseBtn.SetActive ( false );

		CM.CharaFaceOff();

		// The lock is released only when BackBtnName matches a gimmick child; any other name
		// leaves UpScreenNameString set, and UpScreen, TextUp and ItemUpScreen keep returning
		// early.
		for ( int i = 0; i < stage_gimmic_obj.Length; i++ )
		{
			if ( BackBtnName == stage_gimmic_obj [ i ].name )
			{
				stage_gimmic_obj [ i ].transform.position = gimmic_pos[ i ];
				UpScreenNameString = string.Empty;
				break;
			}
		}
	}
	
	/// <summary>
	/// アイテムの場合の戻るボタン
	/// </summary>
	/// <param name="BackBtnName">Back button name.</param>
	public void ItemGetUpBack ( string BackBtnName )
	{
		// A shorter close that leaves the view flags, banners and character face untouched.
		UiBtn [ 0 ].gameObject.SetActive ( true );
		UiBtn [ 1 ].gameObject.SetActive ( true );
		
		ScaleUpStat ( true );

		UpscreenCloseBtn.SetActive ( false );
		
		for ( int i = 0; i < stage_gimmic_obj.Length; i++ )
		{
			if ( BackBtnName == stage_gimmic_obj [ i ].name )
			{
				stage_gimmic_obj [ i ].transform.position = gimmic_pos [ i ];
				UpScreenNameString = string.Empty;
				break;
			}
		}
	}
	
	/// <summary>
	/// アイテムの処理
	/// </summary>
	/// <param name="UpScreenName">アイテムの名前</param>
	public void ItemUpScreen( string UpScreenName )
	{
		// The sound and flag happen even when the lock turns the call away.
		AudioController.Play ( "up_default" );
		
		ItemscreenOn_flg = true;
	
		if ( UpScreenNameString == string.Empty )
		{
			UiBtn [ 0 ].gameObject.SetActive ( false );
			UiBtn [ 1 ].gameObject.SetActive ( false );
			
			AdManager.Instance.NendBannerShow("下段バナーUP");
			AdManager.Instance.NendBannerHide("下段バナー");
			
			UpscreenCloseBtn.SetActive ( true );
			// The close button's 2D collider is switched on together with the object.
			UpscreenCloseBtn.collider2D.enabled = true;
			
			UpScreenNameString = UpScreenName;
			BackBtnStr = UpScreenNameString;
			
			ScaleUpStat ( false );
			
			for ( int i = 0; i < stage_gimmic_obj.Length; i++ )
			{
				if ( UpScreenName == stage_gimmic_obj[ i ].name )
				{
					// An item view moves a gimmick only if a Gimmic child has the item's name.
					stage_gimmic_obj [ i ].transform.position = new Vector3 ( TempCenterPos.x, TempCenterPos.y, gimmic_pos[ i ].z );
					break;
				}
			}
		}
	}
	
	//
	// メニュー、テキストボード、ヒント
	//
	
	/// <summary>
	/// メニュー表示
	/// </summary>
	public void MenuOn()
	{
		// Ad calls are skipped when no AdManager instance exists. Both branches of the "adenable"
		// check make the same call, so the rectangle is shown whatever value is stored.
		if(AdManager.Instance != null)
		{
			AdManager.Instance.NendBannerHide(string.Empty);
			AdManager.Instance.IconHide("メニューアイコン");
			if ( PlayerPrefs.GetString( "adenable" ) == "adon" )
			{
				AdManager.Instance.RectangleShow(string.Empty);
			}
			else
			{
				AdManager.Instance.RectangleShow(string.Empty);
			
			}
		}
		
		// オブジェクトを表示
		Menu.SetActive ( true );

		// タップの無効化
		Tk2dFadeCollider.collider.enabled = true;
		
		// 非表示に入れ替える
		TopToolBar.SetActive ( false );
		// Both toolbars are hidden while the menu is up, and MenuOff shows them again.
		BottomToolBar.SetActive ( false );
	}
	
	/// <summary>
	/// メニュー非表示
	/// </summary>
	public void MenuOff()
	{
		// Reverse of MenuOn; the rectangle is hidden in both branches alike.
		if(AdManager.Instance != null)
		{
			AdManager.Instance.NendBannerShow(string.Empty);
			AdManager.Instance.IconShow("メニューアイコン");
			if ( PlayerPrefs.GetString( "adenable" ) == "adon" )
			{
				AdManager.Instance.RectangleHide(string.Empty);
			}
			else
			{
				AdManager.Instance.RectangleHide(string.Empty);
			
			}
		}
		
		// オブジェクトを非表示
		Menu.SetActive ( false );

		// タップの有効化
		Tk2dFadeCollider.collider.enabled = false;
		
		// 表示に入れ替える
		TopToolBar.SetActive ( true );
		BottomToolBar.SetActive ( true );
	}
	
	/// <summary>
	/// ヒント表示
	/// </summary>
	public void HintOn()
	{
		// Hides the whole toolbar and both banners; HintOff restores them in the same order.
		HintView ( true );
		HintCloseBtnObj.collider.enabled = true;
		ToolBar.SetActive ( false );
		AdManager.Instance.NendBannerHide("下段バナー");
		AdManager.Instance.NendBannerHide("上段バナー");
	}
	
	/// <summary>
	/// ヒント非表示
	/// </summary>
	public void HintOff()
	{
		HintView ( false );
		HintCloseBtnObj.collider.enabled = false;
		ToolBar.SetActive ( true );
		AdManager.Instance.NendBannerShow("下段バナー");
		AdManager.Instance.NendBannerShow("上段バナー");
	}
	
	void HintView ( bool IconView )
	{
		if ( IconView )
		{
			// Only switches the hint object's visibility; the caller handles its collider.
			HintObj.SetVisibilityOn ( );
		}
		
		else
		{
			HintObj.SetVisibilityOff ( );
		}
	}
	
	IEnumerator HintAdShow()
	{
		// When started, it switches on the hint close collider after 0.95 s.
		yield return new WaitForSeconds ( 0.95f );
		HintCloseBtnObj.collider.enabled = true;
	}
	
	//
	// ゲーム移動
	//
	
	/// <summary>
	/// ゲーム画面移動
	/// </summary>
	/// <param name="where">Where.</param>
	void SceneMove( string where )
	{		
		// The fade object receives a code instead of a scene name: retry 1, next 2, StageSelect 3,
		// title 5. Any other name does nothing.
		switch ( where )
		{
		case "retry":
			NewFadein.SendMessage ( "Fadeout", 1 );
			break;
			
		case "StageSelect":
			NewFadein.SendMessage ( "Fadeout", 3 );
			break;
			
		case "next":
			NewFadein.SendMessage ( "Fadeout", 2 );
			break;
		
		case "title":
			NewFadein.SendMessage ( "Fadeout", 5 );
			break;
			
		default:
			break;
		}
	}
	
	//
	// レビュー
	//
	
	/// <summary>
	/// レビュー
	/// </summary>
	void Review ( string menu )
	{
		// The first review sets ReviewFin to 1, and both branches open the store link, so the key
		// only records that a review was offered; "PopUpReview" also hides the popup the first
		// time.
		switch ( menu )
		{
		case "PopUpReview":
			if ( PlayerPrefs.GetInt ( "ReviewFin" ) != 1 )
			{
				PlayerPrefs.SetInt ( "ReviewFin", 1 );
				ReviewPopUpObj.SetActive ( false );
				Application.OpenURL ( StorURL );
			}
			
			else if ( PlayerPrefs.GetInt ( "ReviewFin" ) == 1 )
			{
				Application.OpenURL ( StorURL );
			}
			break;
			
		case "Review":
			if ( PlayerPrefs.GetInt ( "ReviewFin" ) != 1 )
			{
				PlayerPrefs.SetInt ( "ReviewFin", 1 );
				Application.OpenURL ( StorURL );
			}
			
			else if ( PlayerPrefs.GetInt ( "ReviewFin" ) == 1 )
			{
				Application.OpenURL ( StorURL );
			}
			break;
			
		case "Report":
			// Opens a mail draft to the report address, with the subject already escaped in Awake.
			Application.OpenURL ( "mailto:" + email + "?subject=" + subject );
			break;
		
		default:
			break;
		}
	}
	
	//
	// ギミック
	//
	
	/// <summary>
	/// ギミックアクション
	/// </summary>
	/// <param name="Name">Name.</param>
	void UpScreenGimmic ( string Name )
	{
		// Text cases show the character, name and line from GimmicText.Data at a fixed index and
		// turn on the shared close button; minigame cases charge coins and start their action.
		switch ( Name )
		{
			
		// 共通ステージ //
			
		// 両替機
		case "Change":
			// The change machine opens a "TextUp" view first so the text has its screen and lock.
			TextUp ( "TextUp" );
			
			CM.CharaUpOn ( GimmicText.Data[0].Charactor );
			CM.CharaNameChange ( GimmicText.Data[0].Charactor );
			// The data writes line breaks as "¥n", which becomes a real newline here.
			TextLabel.text = GimmicText.Data[0].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );

			break;
	
		// 賞品ガラスケース
		case "Prize_Serifu":
			
			CM.CharaFaceOn ( );
			
			CM.CharaUpOn ( GimmicText.Data[1].Charactor );
			CM.CharaNameChange ( GimmicText.Data[1].Charactor );
			TextLabel.text = GimmicText.Data[1].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );

			break;
			
			
		// 競馬チェア
		case "RaceChair_Up":
			
			CM.CharaFaceOn ( );

			CM.CharaUpOn ( GimmicText.Data[2].Charactor );
			CM.CharaNameChange ( GimmicText.Data[2].Charactor );
			TextLabel.text = GimmicText.Data[2].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			
			break;
			
		// 競馬ブラインド
		case "RaceBlind":
			
			CM.CharaFaceOn ( );
			
			CM.CharaUpOn ( GimmicText.Data[3].Charactor );
			CM.CharaNameChange ( GimmicText.Data[3].Charactor );
			TextLabel.text = GimmicText.Data[3].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			
			break;
			
		case "Stool_Serifu":
			CM.CharaFaceOn ( );
			CM.CharaUpOn ( GimmicText.Data[4].Charactor );
			CM.CharaNameChange ( GimmicText.Data[4].Charactor );
			TextLabel.text = GimmicText.Data[4].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			break;
			
		case "Stool_Back_Serifu":
			CM.CharaFaceOn ( );
			CM.CharaUpOn ( GimmicText.Data[5].Charactor );
			CM.CharaNameChange ( GimmicText.Data[5].Charactor );
			TextLabel.text = GimmicText.Data[5].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			break;
			
		case "Blue_Serifu":
			CM.CharaFaceOn ( );
			CM.CharaUpOn ( GimmicText.Data[6].Charactor );
			CM.CharaNameChange ( GimmicText.Data[6].Charactor );
			TextLabel.text = GimmicText.Data[6].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			break;
			
		case "Red_Serifu":
			CM.CharaFaceOn ( );
			CM.CharaUpOn ( GimmicText.Data[7].Charactor );
			CM.CharaNameChange ( GimmicText.Data[7].Charactor );
			TextLabel.text = GimmicText.Data[7].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			break;
			
		// ステージ６
		case "Top_Up":
			CM.CharaFaceOn ( );
			CM.CharaUpOn ( GimmicText.Data[8].Charactor );
			CM.CharaNameChange ( GimmicText.Data[8].Charactor );
			TextLabel.text = GimmicText.Data[8].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			break;
			
		case "Under_Serifu":
			CM.CharaFaceOn ( );
			CM.CharaUpOn ( GimmicText.Data[9].Charactor );
			CM.CharaNameChange ( GimmicText.Data[9].Charactor );
			TextLabel.text = GimmicText.Data[9].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			break;
		
		// Shares entry 9 with "Under_Serifu".
		case "Shooting_Under_Serifu":
			CM.CharaFaceOn ( );
			CM.CharaUpOn ( GimmicText.Data[9].Charactor );
			CM.CharaNameChange ( GimmicText.Data[9].Charactor );
			TextLabel.text = GimmicText.Data[9].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			break;
		
		// ステージ７
		case "DustBox_Base":
			CM.CharaFaceOn ( );
			CM.CharaUpOn ( GimmicText.Data[10].Charactor );
			CM.CharaNameChange ( GimmicText.Data[10].Charactor );
			TextLabel.text = GimmicText.Data[10].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			break;
			
		case "CapBox_Up":
			CM.CharaFaceOn ( );
			CM.CharaUpOn ( GimmicText.Data[11].Charactor );
			CM.CharaNameChange ( GimmicText.Data[11].Charactor );
			TextLabel.text = GimmicText.Data[11].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			break;
		
			
		
		// ゲーム画面
		case "Screen_Bg":
			// Charges 100 coins before the game starts; stage 5 uses the second shooting start,
			// matching Update's stage-5 branch.
			CoinRemove ( 100 );
			
			if ( StageNum == 5 )
			{
				MiM.ShootingStart02 ( );
			}
			
			else
			{
				MiM.ShootingStart ( );
			}
			break;
			
		// Charges 100 coins and hides the coin picture. Outside stage 26 the talk trigger and
		// collection sprites are hidden while the machine turns, and on stage 26 the red flag asks
		// PreBackBtn to reopen this machine. CapMachine_Action then runs with code 1.
		case "Roll_Red":
			CM.CharaFaceOff ( );
			CoinRemove ( 100 );
			Coin_Up.renderer.enabled = false;
			
			if ( StageNum != 26 )
			{
				CpD.RedSerifu.collider.enabled = false;
				Collection_A.renderer.enabled = false;
				Collection_B.renderer.enabled = false;
			}

			else
			{
				red = true;
			}
			
			StartCoroutine ( "CapMachine_Action" , 1 );
			break;
			

		case "Roll_Blue":
			CM.CharaFaceOff ( );
			CoinRemove ( 100 );
			Coin_Up.renderer.enabled = false;
			
			if ( StageNum != 26 )
			{
				CpD.BlueSerifu.collider.enabled = false;
				Collection_A.renderer.enabled = false;
				Collection_B.renderer.enabled = false;
			}
			
			else
			{
				blue = true;
			}
			
			StartCoroutine ( "CapMachine_Action" , 2 );
			break;
		
		// カプセル出現
		case "Capsule_Red":
			// The first red capsule, when "collection_3" is unset (read as "non"), shows text 16,
			// reveals Collection_A and stores "get"; every later one pays 150 coins with text 12.
			// The capsule is hidden either way.
			AudioController.Play ( "item_get" );
			if ( PlayerPrefs.GetString( "collection_3", "non" ) == "get" )
			{
				CoinAdd ( 150 );
				CM.CharaFaceOn(); 
				
				CM.CharaUpOn ( GimmicText.Data[12].Charactor );
				CM.CharaNameChange ( GimmicText.Data[12].Charactor );
				TextLabel.text = GimmicText.Data[12].Text.Replace ( "¥n", "\n" );
				
				UpscreenCloseBtn.SetActive ( true );
				Coin_Up.renderer.enabled = true;
				CpD.Capsule[0].SetActive ( false );
				UpscreenCloseBtn.SetActive ( true );	
			}
			
			else
			{
				CM.CharaFaceOn (); 
				
				CM.CharaUpOn ( GimmicText.Data[16].Charactor );
				CM.CharaNameChange ( GimmicText.Data[16].Charactor );
				TextLabel.text = GimmicText.Data[16].Text.Replace ( "¥n", "\n" );
				
				UpscreenCloseBtn.SetActive ( true );
				CpD.Capsule[0].SetActive ( false );
				Collection_A.renderer.enabled = true;
				PlayerPrefs.SetString ( "collection_3", "get" );
				UpscreenCloseBtn.SetActive ( true );	
			}
			break;
			
		case "Capsule_Blue":
			// Blue and yellow capsules share text 15 and give no reward.
			AudioController.Play ( "item_get" );
			CM.CharaFaceOn (); 
			
			CM.CharaUpOn ( GimmicText.Data[15].Charactor );
			CM.CharaNameChange ( GimmicText.Data[15].Charactor );
			TextLabel.text = GimmicText.Data[15].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			CpD.Capsule[1].SetActive ( false );
			UpscreenCloseBtn.SetActive ( true );	
			break;
			
		case "Capsule_Yellow":
			AudioController.Play ( "item_get" );
			CM.CharaFaceOn (); 
			
			CM.CharaUpOn ( GimmicText.Data[15].Charactor );
			CM.CharaNameChange ( GimmicText.Data[15].Charactor );
			TextLabel.text = GimmicText.Data[15].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			CpD.Capsule[2].SetActive ( false );
			UpscreenCloseBtn.SetActive ( true );	
			break;
			
		case "Capsule_Green":
			AudioController.Play ( "item_get" );
			// Same pattern as the red capsule, with key "collection_1", texts 13 and 17, and
			// Collection_B.
			if ( PlayerPrefs.GetString ( "collection_1", "non" ) == "get" )
			{
				CoinAdd ( 150 );
				CM.CharaFaceOn ( );
				CM.CharaUpOn ( GimmicText.Data[13].Charactor );
				CM.CharaNameChange ( GimmicText.Data[13].Charactor );
				TextLabel.text = GimmicText.Data[13].Text.Replace ( "¥n", "\n" );
				
				UpscreenCloseBtn.SetActive ( true );
				Coin_Up.renderer.enabled = true;
				CpD.Capsule[3].SetActive ( false );
				UpscreenCloseBtn.SetActive ( true );
			}
			
			else
			{
				CM.CharaFaceOn (); 
				
				CM.CharaUpOn ( GimmicText.Data[17].Charactor );
				CM.CharaNameChange ( GimmicText.Data[17].Charactor );
				TextLabel.text = GimmicText.Data[17].Text.Replace ( "¥n", "\n" );
				
				UpscreenCloseBtn.SetActive ( true );
				CpD.Capsule[3].SetActive ( false );
				Collection_B.renderer.enabled = true;
				PlayerPrefs.SetString ( "collection_1", "get" );
				UpscreenCloseBtn.SetActive ( true );	
			}
			break;
			
		case "Capsule_Pink":
			// The pink capsule shows text 14 and gives no reward.
			AudioController.Play ( "item_get" );
			CM.CharaFaceOn (); 
			
			CM.CharaUpOn ( GimmicText.Data[14].Charactor );
			CM.CharaNameChange ( GimmicText.Data[14].Charactor );
			TextLabel.text = GimmicText.Data[14].Text.Replace ( "¥n", "\n" );
			
			UpscreenCloseBtn.SetActive ( true );
			CpD.Capsule[4].SetActive ( false );
			UpscreenCloseBtn.SetActive ( true );	
			break;
			
		// A spin costs 30 coins and turns off the start collider. All stop buttons are enabled and
		// cleared, but on stage 25 the third stays disabled, so check_cnt cannot reach 3 and no
		// payout is checked there.
		case "Slot_Up":
			// プレイ後ラジオＯＮ
			if ( StageNum == 25 )
			{
				st25_flg = true;
			}
			AudioController.PlayMusic ( "slot_roll" );
			SD.Slot_Up.collider.enabled = false;
			CoinRemove ( 30 );
			for( int i = 0;i < 3;i++ )
			{	
				SD.btn_slot[i].collider.enabled = true;
				SD.lille_btn[i] = false;
			}
			
			if ( StageNum == 25 )
			{
				SD.btn_slot[2].collider.enabled = false;
			}
			
			// Started by name so each reel can stop and restart itself with the string form of
			// StopCoroutine, and so SlotBrake can stop them by name.
			StartCoroutine ( "Lille_01" );
			StartCoroutine ( "Lille_02" );
			StartCoroutine ( "Lille_03" );
			break;
			
		case "Slot_Btn_01":
			AudioController.Play ( "btn_tap" );
			// Disables the button so it counts once, and flags the reel to stop at its next tick.
			SD.btn_slot[0].collider.enabled = false;
			SD.lille_btn[0] = true;
			break;
			
		case "Slot_Btn_02":
			AudioController.Play ( "btn_tap" );
			SD.btn_slot[1].collider.enabled = false;
			SD.lille_btn[1] = true;
			break;
			
		case "Slot_Btn_03":
			AudioController.Play ( "btn_tap" );
			SD.btn_slot[2].collider.enabled = false;
			SD.lille_btn[2] = true;
			break;
			


		default:
			break;
		}

		// Every name, matched by a case or not, is forwarded to Manager as "GimmicAction".
		Manager.SendMessage ( "GimmicAction", Name );
	}
	
	/// <summary>
	/// スクリーンに名前と、会話を実装
	/// </summary>
	/// <param name="num">Number.</param>
	void UpScreenGimmicText( int num )
	{
		// Same steps as the inline text cases in UpScreenGimmic, with the name set before the
		// character is shown.
		CM.CharaNameChange ( GimmicText.Data[num].Charactor );
		CM.CharaUpOn ( GimmicText.Data[num].Charactor );
		
		TextLabel.text = GimmicText.Data[num].Text.Replace ( "¥n", "\n" );
	}

	

	/// <summary>
	/// 拡大表示ボタンを非表示にする
	/// </summary>
	void ActiveFalse ()
	{
		// Hides the zoom, tap and text controls once they have been found active in Awake; later
		// code shows them with SetActive(true).
		UpscreenCloseBtn.SetActive ( false );
		BtnTapObj.SetActive ( false );
		TextCloseBtn.SetActive ( false );
		TextFrame.SetActive ( false );
	}

	
	/// <summary>
	/// 逆側へ回る処理
	/// </summary>
	/// <param name="StageName">Stage name.</param>
	public void StageWarp ( string StageName )
	{
		
		
		// Only "Bg01" is handled, and any other name does nothing.
		switch ( StageName )
		{
		case "Bg01":
			PrevStageState = StageStat.Stage.GetStageState();
			StageStat.Stage.SetStageState ( 0 );
			StagetState = StageStat.Stage.GetStageState();
			StageMove ( PrevStageState );
			StageNameSprite.spriteName = "location_text_01";
			break;
		}
		
	}


	public void StageClear()
	{
		AudioController.Play ( "stage_clear" );
		// Blocks further taps before ClearObj plays its clear sequence.
		Tk2dFadeCollider.collider.enabled = true;
		ClearObj.SendMessage ( "OnMouseDown" );		
	}
	
	void OnApplicationPause(bool Pause)
	{
		// Shows an interstitial when the app resumes (Pause false) and AdManager.IsAd is set.
		if( AdManager.IsAd && Pause == false )
		{
			AdManager.Instance.InterstitialShow();
		}
	}
		
	// Level1透明度0%グラフィック　（上から暗くなる処理）
	public IEnumerator GoAlpha0( tk2dSprite sprite, float sec, System.Action cb)
	{
		// aTime grows by half the frame time, so the loop lasts about 2 × sec seconds and alpha is
		// sec − aTime: with sec 1, one second in gives alpha 0.5, and the last frame can land
		// slightly below 0. The callback runs after the loop, if one was given.
		float aTime = 0;
		while(aTime < sec)
		{
			aTime += Time.deltaTime /  2f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sec - aTime);
			yield return 0;
		}
		if (cb != null) {
			cb ();
		}
		yield return 0;

	}

	// Level1透明度100%グラフィック　（下から表示）
	public IEnumerator GoAlpha255( tk2dSprite sprite, float sec, System.Action cb)
	{
		// Alpha is aTime / sec with the same half-speed clock, so with sec 1 it reaches 0.5 after
		// one second and about 1 after two, possibly slightly above 1 on the last frame.
		float aTime = 0;
		while(aTime < sec)
		{
			aTime += Time.deltaTime /  2f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);
			yield return 0;
		}
		if (cb != null)
		{
			cb ();
		}
		yield return 0;
		
	}
	
	public void RedirectedOnTriggerEnter ( Collider collider )
	{

	}
	
	public void RedirectedOnCollisionEnter ( Collision collision )
	{

	} 

	// 外部リンク
	
	/// <summary>
	/// よく分からないおもちゃ箱
	/// </summary>
	/// <param name="show">Show.</param>
	public void WeltelixAction ( string show )
	{
		// Maps the shown sprite's letter to a link, and a name outside the six listed opens
		// nothing; the view is closed afterwards in every case.
		if ( show == "yudou_a_1" || show == "yudou_a_2" )
		{
			Application.OpenURL ( weltelix_URL01 );
		}
		
		else if ( show == "yudou_b_1" || show == "yudou_b_2" )
		{
			Application.OpenURL ( weltelix_URL02 );
		}
		
		else if ( show == "yudou_c_1" || show == "yudou_c_2" )
		{
			Application.OpenURL ( weltelix_URL03 );
		}
		PreBackBtn ( );
	}
	
	// コインBOX	

	public void CoinSet ( )
	{
		// Every stage starts with 2000 coins, because the assignment after the switch sets it for
		// all stages.
		switch ( StageNum )
		{
		case 1:
			coin_num = 2000;
			break;
		}
		coin_num = 2000;
		
		// Each sprite takes one decimal digit: for 1234, 1234/1000 % 10 = 1, 1234/100 % 10 = 2,
		// 1234/10 % 10 = 3, 1234 % 10 = 4.
		CoinNum_sprt[0].spriteName = "coin_remaining_" + ( ( coin_num / 1000 ) % 10 );
		CoinNum_sprt[1].spriteName = "coin_remaining_" + ( ( coin_num / 100 ) % 10 );
		CoinNum_sprt[2].spriteName = "coin_remaining_" + ( ( coin_num / 10 ) % 10 );
		CoinNum_sprt[3].spriteName = "coin_remaining_" + ( ( coin_num / 1 ) % 10 );

	}

	public void CoinAdd( int add )
	{
		// Capped so four digits suffice: 9800 plus 777 gives 9999.
		if ( coin_num + add > 9999 )
		{
			coin_num = 9999;
		}

		else
		{
			coin_num = coin_num + add;
		}

		CoinNum_sprt[0].spriteName = "coin_remaining_" + ( ( coin_num / 1000 ) % 10 );
		CoinNum_sprt[1].spriteName = "coin_remaining_" + ( ( coin_num / 100 ) % 10 );
		CoinNum_sprt[2].spriteName = "coin_remaining_" + ( ( coin_num / 10 ) % 10 );
		CoinNum_sprt[3].spriteName = "coin_remaining_" + ( ( coin_num / 1 ) % 10 );
	}

	public void CoinRemove( int remove )
	{
		// Strictly less than: 80 coins minus 100 sets 0 and starts GameOver, while 100 minus 100
		// reaches 0 with no game over.
		if ( coin_num < remove )
		{
			coin_num = 0;
			StartCoroutine ( "GameOver" );
		}

		else
		{
			coin_num = coin_num - remove;
		}

		CoinNum_sprt[0].spriteName = "coin_remaining_" + ( ( coin_num / 1000 ) % 10 );
		CoinNum_sprt[1].spriteName = "coin_remaining_" + ( ( coin_num / 100 ) % 10 );
		CoinNum_sprt[2].spriteName = "coin_remaining_" + ( ( coin_num / 10 ) % 10 );
		CoinNum_sprt[3].spriteName = "coin_remaining_" + ( ( coin_num / 1 ) % 10 );
	}

	IEnumerator GameOver ( )
	{
		// PreBackBtn first releases the lock so TextUp can open the game-over text, entry 22.
		// After 3 s it plays the sound, blocks taps and sends "OnMouseOver" to ClearObj.
		PreBackBtn ( );
		TextUp ( "TextUp" );
		CM.CharaUpOn ( GimmicText.Data[22].Charactor );
		CM.CharaNameChange ( GimmicText.Data[22].Charactor );
		TextLabel.text = GimmicText.Data[22].Text.Replace ( "¥n", "\n" );
		yield return new WaitForSeconds ( 3f );
		AudioController.Play ( "gameover" );

		Tk2dFadeCollider.collider.enabled = true;
		ClearObj.SendMessage ( "OnMouseOver" );	
	}

	// クレーン終了時のコイン
	public void CraneCoin( int num )
	{
		// Closes the crane view and opens a text view to report the prize.
		BackBtnOnMouseDown ( UpScreenNameString );
		TextUp ( "TextUp" );
		CM.CharaFaceOn ( );
		// Prize 1 pays 250 coins with text 18, and prize 2 pays 500 with text 19; on stage 26 both
		// set cre_coin so the crane reopens. Prizes 3 to 8 store "get" under collection_0, 2, 4,
		// 5, 6 and 7 with text 20 or 21, and any other number shows only the face.
		if ( num == 1 )
		{
			if ( StageNum == 26 )
			{
				cre_coin = true;
			}
			CoinAdd ( 250 );
			CM.CharaUpOn ( GimmicText.Data[18].Charactor );
			CM.CharaNameChange ( GimmicText.Data[18].Charactor );
			TextLabel.text = GimmicText.Data[18].Text.Replace ( "¥n", "\n" );
			UpscreenCloseBtn.SetActive ( true );
		}

		else if ( num == 2 )
		{
			if ( StageNum == 26 )
			{
				cre_coin = true;
			}
			CoinAdd ( 500 );
			CM.CharaUpOn ( GimmicText.Data[19].Charactor );
			CM.CharaNameChange ( GimmicText.Data[19].Charactor );
			TextLabel.text = GimmicText.Data[19].Text.Replace ( "¥n", "\n" );
			UpscreenCloseBtn.SetActive ( true );
		}

		else if ( num == 3 )
		{
			PlayerPrefs.SetString ( "collection_0", "get" );
			CM.CharaUpOn ( GimmicText.Data[20].Charactor );
			CM.CharaNameChange ( GimmicText.Data[20].Charactor );
			TextLabel.text = GimmicText.Data[20].Text.Replace ( "¥n", "\n" );
			UpscreenCloseBtn.SetActive ( true );
		}

		else if ( num == 4 )
		{
			PlayerPrefs.SetString ( "collection_2", "get" );
			CM.CharaUpOn ( GimmicText.Data[21].Charactor );
			CM.CharaNameChange ( GimmicText.Data[21].Charactor );
			TextLabel.text = GimmicText.Data[21].Text.Replace ( "¥n", "\n" );
			UpscreenCloseBtn.SetActive ( true );
		}

		else if ( num == 5 )
		{
			PlayerPrefs.SetString ( "collection_4", "get" );
			CM.CharaUpOn ( GimmicText.Data[20].Charactor );
			CM.CharaNameChange ( GimmicText.Data[20].Charactor );
			TextLabel.text = GimmicText.Data[20].Text.Replace ( "¥n", "\n" );
			UpscreenCloseBtn.SetActive ( true );
		}

		else if ( num == 6 )
		{
			PlayerPrefs.SetString ( "collection_5", "get" );
			CM.CharaUpOn ( GimmicText.Data[20].Charactor );
			CM.CharaNameChange ( GimmicText.Data[20].Charactor );
			TextLabel.text = GimmicText.Data[20].Text.Replace ( "¥n", "\n" );
			UpscreenCloseBtn.SetActive ( true );
		}

		else if ( num == 7 )
		{
			PlayerPrefs.SetString ( "collection_6", "get" );
			CM.CharaUpOn ( GimmicText.Data[21].Charactor );
			CM.CharaNameChange ( GimmicText.Data[21].Charactor );
			TextLabel.text = GimmicText.Data[21].Text.Replace ( "¥n", "\n" );
			UpscreenCloseBtn.SetActive ( true );
		}

		else if ( num == 8 )
		{
			PlayerPrefs.SetString ( "collection_7", "get" );
			CM.CharaUpOn ( GimmicText.Data[21].Charactor );
			CM.CharaNameChange ( GimmicText.Data[21].Charactor );
			TextLabel.text = GimmicText.Data[21].Text.Replace ( "¥n", "\n" );
			UpscreenCloseBtn.SetActive ( true );
		}
	}

	// カプセルマシーンアクション
	IEnumerator CapMachine_Action ( int num )
	{
		// Code 1 is the red machine and code 2 the blue.
		if ( num == 1 )
		{
			UpscreenCloseBtn.SetActive ( false );
			CpD.Roll_Red.collider.enabled = false;
			CpD.Roll_Red_anim.Play ( "CapRed_Roll" );
			// The roll clip gets 1.5 s before the machine view closes and the "Capsule" view
			// opens.
			yield return new WaitForSeconds ( 1.5f );
			BackBtnOnMouseDown ( "CapMachine_Red" );
			// Stops the closing sound in case it is playing before the capsule view opens.
			AudioController.Stop ( "up_close" );
			UpScreen ( "Capsule" );
			CpD.Roll_Red.collider.enabled = true;

			if ( StageNum != 26 )
			{
				CpD.RedSerifu.collider.enabled = true;
			}

			// Stage 1's first turn with st01_cap set shows the water capsule once; otherwise
			// Random.Range(0, 5) picks one of the five capsules. The close button stays hidden, so
			// the capsule has to be tapped, and its case in UpScreenGimmic shows the button again.
			if ( StageNum == 1 && st01_cap == true )
			{
				Capsule_Water.SetActive ( true );
				UpscreenCloseBtn.SetActive ( false );
				st01_cap = false;
			}
			
			else
			{
				int random = Random.Range ( 0, 5 );
				CpD.Capsule[random].SetActive ( true );
				UpscreenCloseBtn.SetActive ( false );
			}
		}

		else if ( num == 2 )
		{
		  	UpscreenCloseBtn.SetActive ( false ); 

			// On stage 26 the blue roll collider is not switched off during the turn.
			if ( StageNum != 26 )
			{
		  		CpD.Roll_Blue.collider.enabled = false;
			}

			// 水
			if ( StageNum == 8 )
			{
			}

			else
			{
				// Stage 8 skips the roll clip and the wait.
				CpD.Roll_Blue_anim.Play ( "CapBlue_Roll" );
		    	yield return new WaitForSeconds ( 1.5f );
			}

			BackBtnOnMouseDown ( "CapMachine_Blue" );
		  	AudioController.Stop ( "up_close" );
		  	UpScreen ( "Capsule" );

		  	CpD.Roll_Blue.collider.enabled = true;

			if ( StageNum != 26 )
			{
				CpD.BlueSerifu.collider.enabled = true;
			}

			// 水
			if ( StageNum == 8 )
			{
				// Stages 8 and 18 always give the water capsule from the blue machine.
				Capsule_Water.SetActive ( true );
				UpscreenCloseBtn.SetActive ( false ); 
			}

			else if ( StageNum == 18 )
			{
				Capsule_Water.SetActive ( true );
				UpscreenCloseBtn.SetActive ( false );
			}

			else
			{
				int random = Random.Range ( 0, 5 );
			  	CpD.Capsule[random].SetActive ( true );
			  	UpscreenCloseBtn.SetActive ( false ); 
			}
		}
	}

	//
	// スロットゲーム
	//
	
	// リール1の動作
	public IEnumerator Lille_01 ()
	{

		// Reel 1 ticks every 0.8 s, reel 2 every 0.75 s and reel 3 every 0.85 s, so the reels step
		// at different rates.
		yield return new WaitForSeconds ( 0.8f );

		if ( SD.lille_btn[0] == false )
		{
			// Not stopped yet: step the reel and restart this coroutine by name, which keeps the
			// loop running and lets SlotBrake stop it by name.
			Lille_Pos ( 0 );
			StopCoroutine ( "Lille_01" );
			StartCoroutine ( "Lille_01" );
		}
		
		else if ( SD.lille_btn[0] == true )
		{
					// A stop pressed during the wait counts at this tick; the reel that brings
					// check_cnt to 3 runs the payout check.
					SD.check_cnt++;
					
					if ( SD.check_cnt == 3 )
					{
						Lille_Check ();
					}
			StopCoroutine ( "Lille_01" );
		}
	}

	// リール2の動作
	public IEnumerator Lille_02 ()
	{
		yield return new WaitForSeconds ( 0.75f );
		
		if ( SD.lille_btn[1] == false )
		{
			Lille_Pos ( 1 );
			StopCoroutine ( "Lille_02" );
			StartCoroutine ( "Lille_02" );
		}
		
		else if ( SD.lille_btn[1] == true )
		{
					SD.check_cnt++;
					
					if ( SD.check_cnt == 3 )
					{
						Lille_Check ();
					}
			StopCoroutine ( "Lille_02" );
		}
	}

	// リール3の動作
	public IEnumerator Lille_03 ()
	{
		yield return new WaitForSeconds ( 0.85f );
	
		if ( SD.lille_btn[2] == false )
		{
			Lille_Pos ( 2 );
			StopCoroutine ( "Lille_03" );
			StartCoroutine ( "Lille_03" );
		}
		
		else if ( SD.lille_btn[2] == true )
		{
					SD.check_cnt++;
					
					if ( SD.check_cnt == 3 )
					{
						Lille_Check ();
					}
			StopCoroutine ( "Lille_03" );
		}
	}

	// 停止ボタン押下以前の動作
	void Lille_Pos ( int num )
	{
		
		// Steps the reel down one symbol with wraparound and keeps its x and z: index 0 becomes 9
		// (y 100), and index 5 becomes 4 (y -216).
		float lil_x;
		float lil_y;
		float lil_z;
		
		lil_x = SD.Lille[num].transform.localPosition.x;
		lil_y = SD.Lille[num].transform.localPosition.y;
		lil_z = SD.Lille[num].transform.localPosition.z;
		
		
		if( SD.lille_cnt[num] == 0 )
		{
			SD.lille_cnt[num] = 9;
		}
		
		else
		{
			SD.lille_cnt[num]--;
		}
			
		lil_y = SD.lille_pos[  SD.lille_cnt[num] ];
	
		SD.Lille[num].transform.localPosition = new Vector3 ( lil_x, lil_y, lil_z );
		
	}

	// 停止ボタン押下初回の動作
	void Lille_Pos2 ( int num )
	{
		// Steps reel num like Lille_Pos, but keeps the x and z of reel index 1 whatever num is.
		float lil_x;
		float lil_y;
		float lil_z;
		
		lil_x = SD.Lille[1].transform.localPosition.x;
		lil_y = SD.Lille[1].transform.localPosition.y;
		lil_z = SD.Lille[1].transform.localPosition.z;
		
		
		if( SD.lille_cnt[num] == 0 )
		{
			SD.lille_cnt[num] = 9;
		}
		
		else
		{
			SD.lille_cnt[num]--;
		}
			
		lil_y = SD.lille_pos[  SD.lille_cnt[num] ];
		
		SD.Lille[num].transform.localPosition = new Vector3 ( lil_x, lil_y, lil_z );
	}

	// 停止ボタン押下2回目以降の動作
	void Lille_Pos3 ( int num )
	{
		// Steps reel num like Lille_Pos, but keeps the x and z of reel index 2 whatever num is.
		float lil_x;
		float lil_y;
		float lil_z;
		
		lil_x = SD.Lille[2].transform.localPosition.x;
		lil_y = SD.Lille[2].transform.localPosition.y;
		lil_z = SD.Lille[2].transform.localPosition.z;
		
		if( SD.lille_cnt[num] == 0 )
		{
			SD.lille_cnt[num] = 9;
		}
		
		else
		{
			SD.lille_cnt[num]--;
		}
			
		lil_y = SD.lille_pos[  SD.lille_cnt[num] ];
		SD.Lille[num].transform.localPosition = new Vector3 ( lil_x, lil_y, lil_z );
	}

	// ベット額
	private void Lille_Check ()
	{
		// Stage 12 keeps the start collider off after one spin; on other stages a new spin can
		// begin.
		AudioController.StopMusic ( );
		if ( StageNum != 12 )
		{
			SD.Slot_Up.collider.enabled = true;
		}
		SD.check_cnt = 0;

		// Three matching indices pay: 0→777, 1→300, 2→80, 3→200, 4→70, 5→50, 6→100, 7→200, 8→60,
		// 9→30. For example all reels on 4 add 70. Any other result pays nothing on top of the 30
		// already charged.
		if ( SD.lille_cnt[0] == 0 && SD.lille_cnt[1] == 0 && SD.lille_cnt[2] == 0 )
		{
			CoinAdd ( 777 );
			StartCoroutine ( "SlotGetAnime" );
		}

		else if ( SD.lille_cnt[0] == 1 && SD.lille_cnt[1] == 1 && SD.lille_cnt[2] == 1 )
		{
			CoinAdd ( 300 );
			StartCoroutine ( "SlotGetAnime" );
		}

		else if ( SD.lille_cnt[0] == 2 && SD.lille_cnt[1] == 2 && SD.lille_cnt[2] == 2 )
		{
			CoinAdd ( 80 );
			StartCoroutine ( "SlotGetAnime" );
		}

		else if ( SD.lille_cnt[0] == 3 && SD.lille_cnt[1] == 3 && SD.lille_cnt[2] == 3 )
		{
			CoinAdd ( 200 );
			StartCoroutine ( "SlotGetAnime" );
		}

		else if ( SD.lille_cnt[0] == 4 && SD.lille_cnt[1] == 4 && SD.lille_cnt[2] == 4 )
		{
			CoinAdd ( 70 );
			StartCoroutine ( "SlotGetAnime" );
		}

		else if ( SD.lille_cnt[0] == 5 && SD.lille_cnt[1] == 5 && SD.lille_cnt[2] == 5 )
		{
			CoinAdd ( 50 );
			StartCoroutine ( "SlotGetAnime" );
		}

		else if ( SD.lille_cnt[0] == 6 && SD.lille_cnt[1] == 6 && SD.lille_cnt[2] == 6 )
		{
			CoinAdd ( 100 );
			StartCoroutine ( "SlotGetAnime" );
		}

		else if ( SD.lille_cnt[0] == 7 && SD.lille_cnt[1] == 7 && SD.lille_cnt[2] == 7 )
		{
			CoinAdd ( 200 );
			StartCoroutine ( "SlotGetAnime" );
		}

		else if ( SD.lille_cnt[0] == 8 && SD.lille_cnt[1] == 8 && SD.lille_cnt[2] == 8 )
		{
			CoinAdd ( 60 );
			StartCoroutine ( "SlotGetAnime" );
		}

		else if ( SD.lille_cnt[0] == 9 && SD.lille_cnt[1] == 9 && SD.lille_cnt[2] == 9 )
		{
			CoinAdd ( 30 );
			StartCoroutine ( "SlotGetAnime" );
		}

		else if ( SD.lille_cnt[0] == 8 && SD.lille_cnt[1] == 2 && SD.lille_cnt[2] == 5 && StageNum == 3 )
		{
			// Stage-specific combinations, checked only after the triples: 8, 2, 5 clears stage 3
			// and 1, 8, 6 clears stage 14, both sending "ClearAction".
			Manager.SendMessage ( "ClearAction" );
			StartCoroutine ( "SlotGetAnime" );
		}

		else if ( SD.lille_cnt[0] == 1 && SD.lille_cnt[1] == 8 && SD.lille_cnt[2] == 6 && StageNum == 14 )
		{
			Manager.SendMessage ( "ClearAction" );
			StartCoroutine ( "SlotGetAnime" );
		}
	}

	// スロット稼働終了
	void SlotBrake ( )
	{
		// On stage 25 only the music stops and the reels keep turning. Elsewhere the reel
		// coroutines stop, the stop count resets and the start collider comes back, except on
		// stage 12.
		if ( StageNum == 25 )
		{
			AudioController.StopMusic ( );
		}
		
		else
		{
			AudioController.StopMusic ( );
			StopCoroutine ( "Lille_01" );
			StopCoroutine ( "Lille_02" );
			StopCoroutine ( "Lille_03" );
			SD.check_cnt = 0;
			if ( StageNum != 12 )
			{
				SD.Slot_Up.collider.enabled = true;
			}
		}
	}

	// ゲージランプ点滅
	IEnumerator SlotGetAnime ( )
	{
		// Lights each lamp pair in turn for 0.1 s, about 0.5 s in all, with the clear sound.
		AudioController.Play ( "shooting_clear" );
		Lamp_Left[0].SetActive ( true );
		Lamp_Right[0].SetActive ( true );
		yield return new WaitForSeconds ( 0.1f );
		Lamp_Left[0].SetActive ( false );
		Lamp_Right[0].SetActive ( false );
		Lamp_Left[1].SetActive ( true );
		Lamp_Right[1].SetActive ( true );
		yield return new WaitForSeconds ( 0.1f );
		Lamp_Left[1].SetActive ( false );
		Lamp_Right[1].SetActive ( false );
		Lamp_Left[2].SetActive ( true );
		Lamp_Right[2].SetActive ( true );
		yield return new WaitForSeconds ( 0.1f );
		Lamp_Left[2].SetActive ( false );
		Lamp_Right[2].SetActive ( false );
		Lamp_Left[3].SetActive ( true );
		Lamp_Right[3].SetActive ( true );
		yield return new WaitForSeconds ( 0.1f );
		Lamp_Left[3].SetActive ( false );
		Lamp_Right[3].SetActive ( false );
		Lamp_Left[4].SetActive ( true );
		Lamp_Right[4].SetActive ( true );
		yield return new WaitForSeconds ( 0.1f );
		Lamp_Left[4].SetActive ( false );
		Lamp_Right[4].SetActive ( false );
	}


	//
	// シューティング射的
	//
	
	// ボタン押下アニメ
	IEnumerator BtnPushAnim ( int num )
	{
		// Codes 1 and 2 flash shooting buttons A and B, and codes 3 and 4 the crane buttons; the
		// pressed sprite shows for 0.1 s and any other code does nothing.
		if ( num == 1 )
		{
			Btn_Shooting[ 0 ].SetSprite ( "up_btn_a_02" );
			yield return new WaitForSeconds ( 0.1f );
			Btn_Shooting[ 0 ].SetSprite ( "up_btn_a_01" );
		}
		
		if ( num == 2 )
		{
			Btn_Shooting[ 1 ].SetSprite ( "up_btn_b_02" );
			yield return new WaitForSeconds ( 0.1f );
			Btn_Shooting[ 1 ].SetSprite ( "up_btn_b_01" );
		}
		
		if ( num == 3 )
		{
			Btn_Crane[ 0 ].SetSprite ( "up_btn_a_02" );
			yield return new WaitForSeconds ( 0.1f );
			Btn_Crane[ 0 ].SetSprite ( "up_btn_a_01" );
		}
		
		if ( num == 4 )
		{
			Btn_Crane[ 1 ].SetSprite ( "up_btn_b_02" );
			yield return new WaitForSeconds ( 0.1f );
			Btn_Crane[ 1 ].SetSprite ( "up_btn_b_01" );
		}
	}
}
