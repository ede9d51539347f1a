/*
 * Runs one escape-room stage: a delayed intro dialogue, item toggles, a right swipe that opens a
 * cutter blade, a torn object that gives an item, a seven-press button puzzle and a sliding door
 * that ends the stage. GimmicAction takes a tapped object's name and reads and sets the shared
 * bool flags, while Update feeds touches to Swipe until the blade view is open. The puzzle runs in
 * order: cutter held plus right swipe, then St13_Break gives the switch, the switch placed on
 * Popn_Input_07 enables the pad, and seven presses run InputCheck. Success lets Door_Close start
 * StageClear, whose end enables Door_Open.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManagerSt13 : MonoBehaviour {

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
	/// Index of the next dialogue entry to show; SerifuChange advances it by one per call.
	/// </summary>
	int SerifuCnt = 0;

	public GameObject Door_Open;
	
	public GameObject Door_Close;
	
	public GameObject Door_Left;
	public GameObject Door_Right;
	/// <summary>
	/// Keeps the door animation from being started a second time; clear_flg is set only when the
	/// seven-press sequence succeeds.
	/// </summary>
	bool clearop_flg;

	bool VenderUnderUp_flg;
	bool clear_flg;

	//スイッチの使用フラグを格納する変数
	bool switch_useflg;
	/// <summary>
	/// Each item has a flag pair cycled by UseItem: both false is idle, up only is raised, both
	/// true is in use.
	/// </summary>
	bool switch_upflg;
	bool cut_useflg;
	bool cut_upflg;

	//カットを開くフラグ
	bool cut_open_flg;

	//フリック判定用
	public Vector2 Start_Pos;
	public Vector2 Direction_Pos;
	public Vector2 End_Pos;
	public Vector2 direction;

	//タッチフラグ
	public GameObject Cutter_Up;
	public GameObject Cutter_Brade_Up;
	bool cutter_upflg;

	/// <summary>
	/// tap_cnt counts pad presses since the last reset, and clear_cnt counts presses that matched
	/// the required order; InputCheck compares clear_cnt with 7.
	/// </summary>
	int tap_cnt;

	int clear_cnt;

	//ゴミ
	public tk2dSprite St13_Break;

	public tk2dSprite Popn_Input_07;
	public tk2dSprite Popn_Dummy_07;

	public tk2dSprite St13_Dummy;

	/// <summary>
	/// Becomes true once the switch is placed on Popn_Input_07, and gates every pad press.
	/// </summary>
	bool popn_play;

	//入力物
	public tk2dSprite[] St13_Input;

	public GameObject st13_Mark;

	bool st13_upflg;

	bool ispause;

	void Start () {
		StartCoroutine("_Start");
	}
	
	void Update () {
		// Once the blade view is open, touches are no longer read, so the right swipe takes effect
		// only once.
		if (cut_open_flg) {
			return;
		}
		Swipe();
	}

	IEnumerator _Start() {
		yield return new WaitForSeconds(1);
		BM.TextUp("TextUp");
		BtnTap.SetActive(true);
		SerifuChange();
	}
	
	#region Serifu
	
	public void SerifuChange() {
		// Looks one entry ahead: if the next entry's Charactor is "End", the current line is the
		// last, so the tap button is swapped for the close button. With Data [A, B, End], the
		// first call shows A and the second shows B and hides the tap button. Data must hold an
		// "End" entry after the last line, or the look-ahead indexes past the end.
		if(StageText.Data[SerifuCnt + 1].Charactor == "End") {
			StageTextProcessing(SerifuCnt);
			BtnTap.SetActive(false);
			UpScreenCloseBtn.SetActive(true);
		} else {
			StageTextProcessing(SerifuCnt);
		}
		SerifuCnt += 1;
	}
	#endregion
	
	#region MasonStage
	
	void UseItem(string SpriteName) {
		if (SpriteName == "st13_cutter") {
			// Each call moves the cutter one step: idle to raised, raised to in use, in use back
			// to idle.
			if (!cut_useflg && !cut_upflg) {
				cut_upflg = true;
			} else if (!cut_useflg && cut_upflg) {
				cut_useflg = true;
			} else if (cut_useflg && cut_upflg){
				cut_useflg = false;
				cut_upflg = false;
			}
		}

		if (SpriteName == "st13_btn_08") {
			if (!switch_useflg && !switch_upflg) {
				switch_upflg = true;
			} else if (!switch_useflg && switch_upflg) {
				switch_useflg = true;
			} else if (switch_useflg && switch_upflg){
				switch_useflg = false;
				switch_upflg = false;
			}
		}
	}

	public void ItemUseFlgOff(string SpriteName) {
		if (SpriteName == "st13_cutter") {
			cut_useflg = false;
			cut_upflg = false;
		}

		if (SpriteName == "st13_btn_08") {
			switch_useflg = false;
			switch_upflg = false;
		}
	}
	
	void GimmicAction(string GimmicName) {
		if (GimmicName == "Vendor_Under") {
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("Vendor_Under");
			VenderUnderUp_flg = true;
		}

		if (GimmicName == "Door_Close" && clear_flg == true && !clearop_flg) {
			AudioController.Play("open_door");
			StartCoroutine("StageClear", 30f);
			clearop_flg = true;
		}

		if (GimmicName == "Door_Open") {
			BM.StageClear();
		}

		if (GimmicName == "Cutter_Brade_Up") {
			BM.BackBtnOnMouseDown("st13_cutter");
			BM.UpScreen("Cutter_Brade_Up");
			st13_upflg = true;
		}


		// The object tears only when the cutter is raised or in use and a right swipe has already
		// opened the blade. It then clears the cutter flags, grants item 2 and switches the up
		// screen to st13_btn_08.
		if (GimmicName == "St13_Break")
		{
			if (cut_useflg || cut_upflg) {
				if (cut_open_flg) {

					AudioController.Play("st05-13_paper");

					cut_useflg = false;
					cut_upflg = false;

					St13_Break.SetSprite("st13_break_02");
					St13_Break.collider.enabled = true;

					IM.ItemGet(2);

					BM.BackBtnOnMouseDown("Stool");
					BM.UpScreen("st13_btn_08");

					St13_Dummy.SetSprite("st13_break_02");
				}
			}
		}

		if (GimmicName == "Popn_Input_07")
		{
			// Placing the switch enables the pad; the return keeps this same tap from also
			// counting as a press in the Popn_Input_ branch below.
			if (switch_useflg || switch_upflg) {

				IM.UseItemViewDisable("st13_btn_08");
				
				switch_useflg = false;
				switch_upflg = false;

				Popn_Input_07.renderer.enabled = true;
				Popn_Dummy_07.renderer.enabled = true;

				popn_play = true;
				return;
			}
		}

		if (GimmicName.Contains("Popn_Input_"))
		{
			if (popn_play) {

				AudioController.Play("btn_tenkey");

			// The number after Popn_Input_ is 1-based and becomes a 0-based index, so
			// Popn_Input_05 selects St13_Input[4].
			int iput_num = 0;
				int.TryParse(GimmicName.Replace("Popn_Input_","") , out iput_num);
				
				tap_cnt += 1;
				
				// StartCoroutine runs InputAction up to its first yield at once, so clear_cnt is
				// already updated when InputCheck reads it on the seventh press.
				StartCoroutine("InputAction", iput_num - 1);
				
				if (tap_cnt == 7) {
					StartCoroutine("InputCheck");
				}
			}
		}
	}

	public void TapBtnAction() {

	}
	
	/// <summary>
	/// Undoes the up screens that GimmicAction opens for Vendor_Under and Cutter_Brade_Up; each is
	/// guarded by its flag, so a back tap changes nothing when that screen is not open.
	/// </summary>
	public void BackBtnAction() {
		if (VenderUnderUp_flg) {
			BM.BackBtnOnMouseDown("Vendor_Under");
			BM.UpScreen("Vendor_Bottom");
			VenderUnderUp_flg = false;
		}
		if (st13_upflg) {
			BM.BackBtnOnMouseDown("Cutter_Brade_Up");
			BM.UpScreen("st13_cutter");
			st13_upflg = false;
		}
	}
	
	void UpScreenSerifu(string Name) {
		
	}

	void StageTextProcessing(int num) {

		CM.CharaUpOn(StageText.Data[num].Charactor);

		CM.CharaNameChange(StageText.Data[num].Charactor);

		CM.CharacterFaceChange(StageText.Data[num].Charactor);

		// Stage text writes line breaks as the two characters ¥n, and they are turned into real
		// newlines for the label.
		TextLabel.text = StageText.Data[num].Text.Replace("¥n", "\n");
	}
	
	public void RedirectedOnTriggerEnter(Collider collider) {
		
	}

	public void RedirectedOnCollisionEnter(Collision collision) {
		
	}
	#endregion
	
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			if (ispause == false) {
				ispause = true;
			}
		} else {
			if (ispause==true) {
				ispause = false;
				// On resume after a recorded pause, an ad is shown if the AdManager singleton
				// exists.
				if(Singleton<AdManager>.Instance != null) {
					Singleton<AdManager>.Instance.GoodAdShow();
				}
					// 復帰処理
			}
		}
	}

	// スワイプ判定
	void Swipe(){
		// シングルタッチ
		if( Input.touchCount == 1 ){
			// Only a single touch whose ray hits a collider tagged Touch is tracked: Began stores
			// the start, Moved stores the offset from it, and Ended hands the last offset to
			// SwipeCheck.
			Touch t = Input.GetTouch(0);
			Ray ray = Camera.main.ScreenPointToRay(t.position);
			
			RaycastHit hit = new RaycastHit();

			if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
				if (hit.collider.tag == ("Touch")) {
					switch(t.phase){
					case TouchPhase.Began:
						Start_Pos = t.position;
						break;
					case TouchPhase.Moved:
						Direction_Pos = t.position - Start_Pos;
						break;
					case TouchPhase.Ended:
						End_Pos = t.position;
						// SwipeCheck picks the axis with the larger movement: an offset of (120,
						// -30) is right and gives 3, and (10, -80) is down and gives 2. Equal
						// magnitudes, such as zero on both axes, choose nothing.
						SwipeCheck();
						break;
					}
				}
			}
		}
	}
	
	// スワイプ結果チェック
	void SwipeCheck(){
		
		// XとYの移動量を比較
		if( Mathf.Abs( Direction_Pos.y ) < Mathf.Abs( Direction_Pos.x ) )
		{
			// 右方向
			if( 0.0f < Direction_Pos.x ){
				Debug.Log( "Flick : Right" );
				SwipeAction(3);
			// 左方向
			}else{
				Debug.Log( "Flick : Left" );
				SwipeAction(4);
			}
		// XとYの移動量を比較
		}else if( Mathf.Abs( Direction_Pos.x ) < Mathf.Abs( Direction_Pos.y ) ){
			if(0.0f < Direction_Pos.y){
				Debug.Log("Flick : Up");
				SwipeAction(1);
			}else{
				Debug.Log("Flick : Down");
				SwipeAction(2);
			}
		}
	}

	void SwipeAction(int num) {
		// Of the four swipe codes (1 up, 2 down, 3 right, 4 left), only right acts: it shows the
		// blade view and sets cut_open_flg, which also stops swipe reading in Update.
		if (num == 3) {
			cut_open_flg = true;
			Cutter_Brade_Up.SetActive(true);
			Cutter_Up.SetActive(false);
		}
	}

	/// <summary>
	/// aTime grows by half the frame time, so the fade lasts about twice sec in real seconds; alpha
	/// follows 1 - aTime/sec, and cb runs after the loop.
	/// </summary>
	public IEnumerator GoAlpha0(tk2dSprite sprite ,float sec , Action cb){
		
		float aTime = 0;
		
		while(aTime < sec) {

			aTime += Time.deltaTime / 2;

			sprite.color = new Color(sprite.color.r , sprite.color.g , sprite.color.b , 1 - aTime / sec);
			
			yield return 0;
		}
		
		if (cb != null){
			cb();
		}
		
		yield return 0;
	}
	
	/// <summary>
	/// Raises alpha from 0 toward 1 the same way, taking about twice sec seconds before cb runs.
	/// </summary>
	public IEnumerator GoAlpha255(tk2dSprite sprite ,float sec , Action cb){
		
		float aTime = 0;
		
		while(aTime < sec) {

			aTime += Time.deltaTime / 2;

			sprite.color = new Color(sprite.color.r , sprite.color.g , sprite.color.b , aTime / sec);
			
			yield return 0;
		}
		
		if (cb != null){
			cb();
		}
		
		yield return 0;
	}


	//入力処理
	IEnumerator InputAction(int num) {
		// clear_cnt advances only when the press matches the next step of the order 0, 1, 2, 4, 6,
		// 5, 3, that is Popn_Input_01, 02, 03, 05, 07, 06, 04. A wrong press leaves it unchanged
		// but still uses up one of the seven taps.
		if (clear_cnt == 0 && num == 0) {
			clear_cnt += 1;
		} else if (clear_cnt == 1 && num == 1) {
			clear_cnt += 1;
		} else if (clear_cnt == 2 && num == 2) {
			clear_cnt += 1;
		} else if (clear_cnt == 3 && num == 4) {
			clear_cnt += 1;
		} else if (clear_cnt == 4 && num == 6) {
			clear_cnt += 1;
		} else if (clear_cnt == 5 && num == 5) {
			clear_cnt += 1;
		} else if (clear_cnt == 6 && num == 3) {
			clear_cnt += 1;
		}

		// Every press, right or wrong, greys that button for 0.3 seconds as feedback.
		St13_Input[num].color = new Color(0.7058824F , 0.7058824F , 0.7058824F , 1);
		yield return new WaitForSeconds(0.3f);
		St13_Input[num].color = new Color(1 , 1 , 1 , 1);
	}

	//入力確認
	IEnumerator InputCheck() {
		// Success shows the mark, sets clear_flg so Door_Close can be tapped, swaps in the
		// open-door object and disables all seven buttons.
		if (clear_cnt == 7) {
			st13_Mark.SetActive(true);
			clear_flg = true;
			Door_Close.renderer.enabled = false;	
			Door_Open.SetActive(true);

			for (int i = 0; i < 7; i++) {
				St13_Input[i].collider.enabled = false;
			}

			AudioController.Play("tenkey_clear");

		} else {

			// On a miss, after a one-second pause the counters reset, and all seven buttons stay
			// grey and untouchable for another second before they are re-enabled for a fresh
			// attempt.
			for (int i = 0; i < 4; i++) {
				St13_Input[i].collider.enabled = false;
			}

			yield return new WaitForSeconds(1);
			AudioController.Play("tenkey_miss");
			tap_cnt = 0;
			clear_cnt = 0;
			for (int i = 0; i < 7; i++) {
				St13_Input[i].collider.enabled = false;
				St13_Input[i].color = new Color(0.7058824F , 0.7058824F , 0.7058824F , 1);
			}
			yield return new WaitForSeconds(1);
			for (int i = 0; i < 7; i++) {
				St13_Input[i].collider.enabled = true;
				St13_Input[i].color = new Color(1 , 1 , 1 , 1);
			}
		}
	}

	//扉開くアニメーション
	private IEnumerator StageClear(float sec) {
			// Each step lerps both doors from their current x toward ±200 by dtime/sec, so the
			// movement slows as they near the target, and dtime grows by half the frame time per
			// step. Once the right door passes 174.9, both snap to ±175 and Door_Open's collider
			// is enabled, so a tap on it reaches BM.StageClear.
			float dtime=0;
			while(dtime<sec)
			{
				
				dtime+= Time.deltaTime/2;
				
				float x = Mathf.Lerp(Door_Right.transform.localPosition.x , 200 ,dtime/sec);
				float xx = Mathf.Lerp(Door_Left.transform.localPosition.x , -200 ,dtime/sec);

				Door_Right.transform.localPosition = new Vector3(x , Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
				Door_Left.transform.localPosition = new Vector3(xx , Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);

				yield return new WaitForSeconds(0.01f);
				Debug.Log("aha-n_" + x);

				if (x > 174.9f) {

					Door_Right.transform.localPosition = new Vector3(175, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
					Door_Left.transform.localPosition = new Vector3(-175, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);

					Door_Open.collider.enabled = true;
					break;
				}
			}
	}
}
