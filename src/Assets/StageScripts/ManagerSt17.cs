/*
 * Runs one puzzle stage by playing its dialogue lines, switching close-up screens on gimmick taps,
 * tracking held items through flag pairs, opening a capsule on a rightward swipe and checking a
 * five-digit keypad entry. Each close-up switch goes through BM and sets a flag for that screen,
 * and BackBtnAction reads those flags to pick the screen to return to. A correct keypad entry sets
 * clear_flg. After that, tapping the closed door starts StageClear, which slides the door halves
 * apart and enables the open door's collider, and tapping the open door ends the stage through BM.
 * Update reads touches for the swipe until the capsule has been opened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManagerSt17 : MonoBehaviour
{
	// ここからは基本的に変更しないもの。
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	public CharacterManager CM;

	public GameObject ClearObj;

	public GameObject UpScreenCloseBtn;

	public GameObject BtnTap;
	public UILabel TextLabel;
	public TextList StageText;
	/// <summary>
	/// Index of the StageText.Data entry that SerifuChange shows next; it starts at 0 and grows by
	/// one per call.
	/// </summary>
	private int SerifuCnt;

	public GameObject Door_Open;
	public GameObject Door_Close;
	public GameObject Door_Left;
	public GameObject Door_Right;

	/// <summary>
	/// Set once the door slide has started, so later taps on the closed door do not start
	/// StageClear a second time.
	/// </summary>
	private bool clearop_flg;
	private bool VenderUnderUp_flg;
	private bool clear_flg = false;

	/// <summary>
	/// Each colour has a use/up pair that UseItem cycles and the St17_Hint04 tap consumes; either
	/// flag being set counts as holding that colour.
	/// </summary>
	private bool red_useflg;
	private bool red_upflg;
	private bool blue_useflg;
	private bool blue_upflg;
	private bool yellow_useflg;
	private bool yellow_upflg;

	/// <summary>
	/// capup_flg marks the capsule close-up and st17_upflg the hint close-up opened from it;
	/// BackBtnAction reads both to step back one level.
	/// </summary>
	private bool capup_flg;
	/// <summary>
	/// Set by a rightward swipe; Update then stops calling Swipe, so the capsule opens only once.
	/// </summary>
	private bool cap_open_flg;
	private bool st17_upflg;

	/// <summary>
	/// Start point, offset from start and end point of the current touch; SwipeCheck reads only
	/// Direction_Pos.
	/// </summary>
	public Vector2 Start_Pos;
	public Vector2 Direction_Pos;
	public Vector2 End_Pos;
	public Vector2 direction;

	public GameObject Capsule_Open;
	public GameObject Capsule_Close;

	// スプライト参照
	public tk2dSprite St17_Mark03;
	public GameObject St17_Hint01;

	public tk2dSprite[] Tk_Num;
	public tk2dSprite[] Tk_Input;
	public tk2dSprite[] Tk_InputNum;
	public tk2dSprite St17_Red;
	public tk2dSprite St17_Blue;
	public tk2dSprite St17_Yellow;
	public tk2dSprite St17_Capsule;

	bool ispause;
	/// <summary>
	/// Entered keypad values, one per display slot; each holds the pressed button's number minus
	/// one, and a slot not filled since the last clear keeps its old value (0 at first).
	/// </summary>
	public int[] tk_num = new int[5];
	// ここまでは基本的に変更しないもの。


	void Start() {
		StartCoroutine("_Start");
	}
	void Update()
	{
		// Once the capsule is open, no more swipes are read.
		if (cap_open_flg) return;

		Swipe();
	}

	/// <summary>
	/// Waits one second and does nothing more here.
	/// </summary>
	IEnumerator _Start() {
		yield return new WaitForSeconds(1);
	}







	// ここからは基本的に変更しないもの。
	public void SerifuChange()
	{
		// Looks one entry ahead: if the next entry's character is "End", the current line is the
		// last, so the tap button is hidden and the close button shown.
		if (StageText.Data[SerifuCnt + 1].Charactor == "End")
		{
			StageTextProcessing(SerifuCnt);
			BtnTap.SetActive(false);
			UpScreenCloseBtn.SetActive(true);
		}
		else
		{
			StageTextProcessing(SerifuCnt);
		}
		SerifuCnt += 1;
	}

	// アイテム使用時
	// 実質保持時
	private void UseItem(string SpriteName)
	{
		// Each selection moves that colour's pair one step: none set, then up set, then both set,
		// then both cleared, so the third selection releases the item.
		if (SpriteName == "st17_hint_01")
		{
			if (!red_useflg && !red_upflg)
			{
				red_upflg = true;
			}
			else if (!red_useflg && red_upflg)
			{
				red_useflg = true;
			}
			else if (red_useflg && red_upflg)
			{
				red_useflg = false;
				red_upflg = false;
			}
		}
		if (SpriteName == "st17_hint_02")
		{
			if (!blue_useflg && !blue_upflg)
			{
				blue_upflg = true;
			}
			else if (!blue_useflg && blue_upflg)
			{
				blue_useflg = true;
			}
			else if (blue_useflg && blue_upflg)
			{
				blue_useflg = false;
				blue_upflg = false;
			}
		}
		if (SpriteName == "st17_hint_03")
		{
			if (!yellow_useflg && !yellow_upflg)
			{
				yellow_upflg = true;
			}
			else if (!yellow_useflg && yellow_upflg)
			{
				yellow_useflg = true;
			}
			else if (yellow_useflg && yellow_upflg)
			{
				yellow_useflg = false;
				yellow_upflg = false;
			}
		}
	}
	/// <summary>
	/// Clears both flags of the named colour at once, whichever step of the cycle it was on.
	/// </summary>
	public void ItemUseFlgOff(string SpriteName)
	{
		if (SpriteName == "st17_hint_01")
		{
			red_useflg = false;
			red_upflg = false;
		}
		if (SpriteName == "st17_hint_02")
		{
			blue_useflg = false;
			blue_upflg = false;
		}
		if (SpriteName == "st17_hint_03")
		{
			yellow_useflg = false;
			yellow_upflg = false;
		}
	}

	// ギミック操作時
	private void GimmicAction(string GimmicName)
	{
		// Each close-up switch passes the screen being left to BackBtnOnMouseDown and the new one
		// to UpScreen; the flag set here lets BackBtnAction undo it.
		if (GimmicName == "Vendor_Under")
		{
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("Vendor_Under");
			VenderUnderUp_flg = true;
		}
		// The door reacts only after the keypad is solved, and only to the first tap after that.
		if (GimmicName == "Door_Close" && clear_flg && !clearop_flg)
		{
			AudioController.Play("open_door");
			// StageClear is started by name with 30 as its sec argument.
			StartCoroutine("StageClear", 30f);
			clearop_flg = true;
		}
		if (GimmicName == "Door_Open")
		{
			BM.StageClear();
		}
		if (GimmicName == "St17_Capsule")
		{
			BM.BackBtnOnMouseDown("CapBox");
			BM.UpScreen("St17_Capsule");
			capup_flg = true;
		}
		if (GimmicName == "St17_Mark03")
		{
			IM.ItemGet(2);
			// Hiding and disabling the mark after ItemGet keeps it from being collected twice.
			St17_Mark03.renderer.enabled = false;
			St17_Mark03.collider.enabled = false;
		}
		if (GimmicName == "St17_Hint01")
		{
			BM.BackBtnOnMouseDown("St17_Capsule");
			BM.UpScreen("St17_Hint01");
			st17_upflg = true;
		}
		if (GimmicName == "Item1")
		{
			// Leaving the capsule and hint views clears both of their flags so BackBtnAction does
			// not route back to them, and the hint collider is disabled so the hint cannot be
			// reopened.
			capup_flg = false;
			st17_upflg = false;
			St17_Hint01.collider.enabled = false;
			BM.BackBtnOnMouseDown("St17_Hint01");
			BM.UpScreen("st17_hint_01");
		}
		if (GimmicName.Contains("Tk_Input_")) {
			AudioController.Play("btn_tenkey");
			int tmp;
			// Button names end in their number: "Tk_Input_5" parses to 5 and InputChange gets 4.
			int.TryParse(GimmicName.Replace("Tk_Input_", string.Empty), out tmp);
			InputChange(tmp-1);
		}
		if (GimmicName == "Tk_InputClear") {
			AudioController.Play("btn_tenkey");
			InputClear();
		}
		if (GimmicName == "Tk_InputOK") {
			InputCheck();
		}
		if (GimmicName == "St17_Hint04") ///オブジェ表示
		{
			// Places the first held colour in red, blue, yellow order; one tap places at most one,
			// clearing that colour's flags and showing its sprite.
			if (red_useflg || red_upflg)
			{
				IM.UseItemViewDisable("st17_hint_01");
				red_useflg = false;
				red_upflg = false;
				St17_Red.renderer.enabled = true;
			}
			else if (blue_useflg || blue_upflg)
			{
				IM.UseItemViewDisable("st17_hint_02");
				blue_useflg = false;
				blue_upflg = false;
				St17_Blue.renderer.enabled = true;
			}
			else if (yellow_useflg || yellow_upflg)
			{
				IM.UseItemViewDisable("st17_hint_03");
				yellow_useflg = false;
				yellow_upflg = false;
				St17_Yellow.renderer.enabled = true;
			}
		}
	}

	// タップボタン押下時
	public void TapBtnAction()
	{

	}

	// 戻るボタン押下時
	public void BackBtnAction()
	{
		if (VenderUnderUp_flg)
		{
			BM.BackBtnOnMouseDown("Vendor_Under");
			BM.UpScreen("Vendor_Bottom");
			VenderUnderUp_flg = false;
		}
		// The !st17_upflg test keeps one press from closing both levels: with the hint open, only
		// the later branch runs and leaves capup_flg set, so the next press goes from the capsule
		// to CapBox.
		if (capup_flg && !st17_upflg)
		{
			BM.BackBtnOnMouseDown("St17_Capsule");
			BM.UpScreen("CapBox");
			capup_flg = false;
		}
		if (st17_upflg)
		{
			BM.BackBtnOnMouseDown("St17_Hint01");
			BM.UpScreen("St17_Capsule");
			st17_upflg = false;
		}
	}

	// 会話シーンのONローカル処理
	private void UpScreenSerifu(string Name)
	{

	}

	// セリフ変更時の共通動作たち
	private void StageTextProcessing(int num)
	{
		CM.CharaUpOn(StageText.Data[num].Charactor);
		CM.CharaNameChange(StageText.Data[num].Charactor);
		CM.CharacterFaceChange(StageText.Data[num].Charactor);
		TextLabel.text = StageText.Data[num].Text.Replace("¥n", "\n");
	}

	// コライダの値を子にも反映させる処理
	public void RedirectedOnTriggerEnter(Collider collider)
	{
	}
	public void RedirectedOnCollisionEnter(Collision collision)
	{

	}

	/// <summary>
	/// Records that the app was paused; on the first resume after a pause it calls GoodAdShow when
	/// an AdManager instance exists.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			if (!ispause)
			{
				ispause = true;
			}
		}
		else
		{
			if (ispause)
			{
				ispause = false;
				if (Singleton<AdManager>.Instance != null)
				{
					Singleton<AdManager>.Instance.GoodAdShow();
				}
			}
		}
	}

	/// <summary>
	/// Lowers alpha from 1 by aTime/sec. aTime grows by half of each frame's time, so the fade
	/// lasts about twice sec, e.g. about 2 seconds for sec 1. cb runs after the loop.
	/// </summary>
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb) {
		float aTime = 0;
		while (aTime < sec) {
			aTime += Time.deltaTime / 2;
			sprite.color = new Color (sprite.color.r,sprite.color.g,sprite.color.b, 1 - aTime / sec);
			yield return 0;
		}
		if (cb != null) cb ();
		yield return 0;
	}


	/// <summary>
	/// Same timing as GoAlpha0, but alpha rises as aTime/sec.
	/// </summary>
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb) {
		float aTime = 0;
		while (aTime < sec) {
			aTime += Time.deltaTime / 2;
			sprite.color = new Color (sprite.color.r,sprite.color.g,sprite.color.b, aTime/sec);
			yield return 0;
		}
		if (cb != null) cb ();
		yield return 0;
	}


	void Swipe(){

		// Only single-finger touches whose ray hits a collider tagged "Touch" are tracked.
		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch (0);
					
			Ray ray = Camera.main.ScreenPointToRay (touch.position);
			RaycastHit hit;
					
			if (Physics.Raycast (ray, out hit)) {
				if (hit.collider.tag == "Touch") {
					switch (touch.phase) {
					case TouchPhase.Began:
						Start_Pos = touch.position;
						break;
					case TouchPhase.Moved:
						// The offset is measured from the Began point and kept from the last Moved
						// phase.
						Direction_Pos = touch.position - Start_Pos;
						break;
					case TouchPhase.Ended:
						End_Pos = touch.position;
						SwipeCheck ();
						break;
					}
				}
			}
		}
	}

	void SwipeCheck(){
		// The larger axis of the offset picks the direction, e.g. (120, -30) gives Right and code
		// 3; equal magnitudes give no action.
		if (Mathf.Abs (Direction_Pos.y) < Mathf.Abs (Direction_Pos.x)) {
			if (0 < Direction_Pos.x) {
				Debug.Log ("Flick : Right");
				SwipeAction (3);
			} else {
				Debug.Log ("Flick : Left");
				SwipeAction (4);
			}
		} else if (Mathf.Abs (Direction_Pos.x) < Mathf.Abs (Direction_Pos.y)) {
			if (0 < Direction_Pos.y) {
				Debug.Log ("Flick : Up");
				SwipeAction (1);
			} else {
				Debug.Log ("Flick : Down");
				SwipeAction (2);
			}
		}
	}


	void SwipeAction(int num){
		// Only code 3, a rightward swipe, has an effect here.
		if (num == 3) {
			cap_open_flg = true;
			Capsule_Open.SetActive (true);
			Capsule_Close.SetActive (false);
			St17_Capsule.SetSprite ("st06_ball_open");
		}
	}

	void InputChange(int num){

		string spname;

		// Fills the first hidden slot with the pressed button's sprite and value; once all five
		// slots are shown, further presses change nothing.
		if (!Tk_Num [0].renderer.enabled) {
			spname = Tk_InputNum [num].GetCurrentSpriteDef ().name;
			Tk_Num [0].renderer.enabled = true;
			Tk_Num [0].SetSprite (spname);
			tk_num [0] = num;
		} else if (!Tk_Num [1].renderer.enabled) {
			spname = Tk_InputNum [num].GetCurrentSpriteDef ().name;
			Tk_Num [1].renderer.enabled = true;
			Tk_Num [1].SetSprite (spname);
			tk_num [1] = num;
		} else if (!Tk_Num [2].renderer.enabled) {
			spname = Tk_InputNum [num].GetCurrentSpriteDef ().name;
			Tk_Num [2].renderer.enabled = true;
			Tk_Num [2].SetSprite (spname);
			tk_num [2] = num;
		} else if (!Tk_Num [3].renderer.enabled) {
			spname = Tk_InputNum [num].GetCurrentSpriteDef ().name;
			Tk_Num [3].renderer.enabled = true;
			Tk_Num [3].SetSprite (spname);
			tk_num [3] = num;
		} else if (!Tk_Num [4].renderer.enabled) {
			spname = Tk_InputNum [num].GetCurrentSpriteDef ().name;
			Tk_Num [4].renderer.enabled = true;
			Tk_Num [4].SetSprite (spname);
			tk_num [4] = num;
		}
	}


	void InputCheck(){
		// Compares the stored values, each being a button number minus one, so a 4 matches a press
		// of Tk_Input_5.
		if (tk_num [0] == 4 && tk_num [1] == 3 && tk_num [2] == 9
			&& tk_num [3] == 5 && tk_num [4] == 7) {
			// Disables all twelve keypad buttons so the solved entry cannot be changed.
			for (int i = 0; i < 12; i++) {
				Tk_Input [i].collider.enabled = false;
			}
			AudioController.Play("tenkey_clear");
			clear_flg = true;
			Door_Close.renderer.enabled = false;
			Door_Open.SetActive (true);
			BM.BackBtnOnMouseDown ("St17_Change");
		} else {
			AudioController.Play("tenkey_miss");
		}
	}

	void InputClear() {
		// Resets every slot to 0 and hides its sprite, so the next press fills slot 0 again.
		for (int i = 0; i < 5; i++) {
			tk_num [i] = 0;
			Tk_Num [i].renderer.enabled = false;
		}
	}

	private IEnumerator StageClear(float sec)
	{
		float dtime = 0f;
		while (dtime < sec)
		{
			dtime += Time.deltaTime / 2;
			// Each step moves each door half from its current x toward ±200 by dtime/sec. With sec
			// 30 and a 0.02 s frame, the first step's fraction is 0.01/30, about 0.00033. Since
			// the start point is the current position, the halves keep closing in on ±200.
			var x = Mathf.Lerp(Door_Right.transform.localPosition.x, 200, dtime / sec);
			var xx = Mathf.Lerp(Door_Left.transform.localPosition.x, -200, dtime / sec);
			Door_Right.transform.localPosition = new Vector3(x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
			Door_Left.transform.localPosition = new Vector3(xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
			yield return new WaitForSeconds(0.01f);
			Debug.Log("aha-n_" + x);
			// Once the right half passes 174.9, both halves snap to ±175 and the open door's
			// collider is enabled, so tapping it can end the stage.
			if (x > 174.9f)
			{
				Door_Right.transform.localPosition = new Vector3(175, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
				Door_Left.transform.localPosition = new Vector3(-175, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
				Door_Open.collider.enabled = true;
				break;
			}
		}
	}
}
