/*
 * Runs a stage in which a minigame prize unlocks the exit. Update polls the prize name read
 * through MiM.CD until it equals st14_potato, then changes the mouth sprite, hides the dummy and
 * shows the item, once. Dialogue, the Vendor_Under up screen, pausing and the sliding door work as
 * in ManagerSt13. ClearAction, when called, marks the stage cleared, starts a looping sparkle and
 * opens the door art; after that, a Door_Close tap runs StageClear and a Door_Open tap finishes
 * the stage.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManagerSt14 : MonoBehaviour {

	public BtnManager BM;

	public UiManager UM;
	
	public ItemManager IM;

	public CharacterManager CM;

	public MinigameManager MiM;

	public GameObject ClearObj;

	public GameObject UpScreenCloseBtn;
	
	public GameObject BtnTap;
	public UILabel TextLabel;

	public TextList StageText;
	/// <summary>
	/// Index of the next dialogue entry; SerifuChange advances it by one per call.
	/// </summary>
	int SerifuCnt = 0;

	public GameObject Door_Open;
	
	public GameObject Door_Close;
	
	public GameObject Door_Left;
	public GameObject Door_Right;
	bool clearop_flg;

	bool VenderUnderUp_flg;
	bool clear_flg;
	
	//スイッチの使用フラグを格納する変数
	bool key_useflg;
	bool key_upflg;

	//口
	public tk2dSprite Mouth_Top;

	public tk2dSprite Item1;
	/// <summary>
	/// Set once the potato prize is shown, which ends the polling in Update.
	/// </summary>
	bool st14_getflg;

	public tk2dSprite St14_Dummy;

	bool potato_tog;

	public GameObject Potato_Up;
	public GameObject PotatoBack_Up;

	public GameObject Slot_Up;

	/// <summary>
	/// KiraAction toggles the first three entries, so this array needs at least three sprites.
	/// </summary>
	public tk2dSprite[] kira;

	bool clear;

	bool ispause;

	void Start () {
		StartCoroutine("_Start");
	}
	
	void Update () {
		if (st14_getflg) {
			return;
		}
		if (MiM.CD.get_prize_name == "st14_potato") {
			Mouth_Top.SetSprite("up02_top_02");
			St14_Dummy.renderer.enabled = false;
			Item1.SetActive(true);
			st14_getflg = true;
		}
	}
	
	IEnumerator _Start() {
		yield return new WaitForSeconds(1);
		BM.TextUp("TextUp");
		BtnTap.SetActive(true);
		SerifuChange();
	}
	
	#region Serifu
	
	public void SerifuChange() {
		// Same look-ahead as in ManagerSt13: Data needs an "End" entry after the last line, and
		// reaching it swaps the tap button for the close button.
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

	}

	public void ItemUseFlgOff(string SpriteName) {

	}
	
	void GimmicAction(string GimmicName) {
		if (GimmicName == "Vendor_Under") {
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("Vendor_Under");
			VenderUnderUp_flg = true;
		}
		
		// Door_Close reacts only after ClearAction has set clear_flg, and clearop_flg keeps the
		// opening animation from being started again.
		if (GimmicName == "Door_Close" && clear_flg == true && !clearop_flg) {
			AudioController.Play("open_door");
			StartCoroutine("StageClear", 30f);
			clearop_flg = true;
		}
		
		if (GimmicName == "Door_Open") {
			BM.StageClear();
		}


		// Tapping either view hides it and shows the other, flipping the potato between front and
		// back.
		if (GimmicName == "Potato_Up") {
			Potato_Up.SetActive(false);
			PotatoBack_Up.SetActive(true);
		} else if (GimmicName == "PotatoBack_Up") {
			PotatoBack_Up.SetActive(false);
			Potato_Up.SetActive(true);
		}
	}
	
	public void TapBtnAction() {
		
	}
	
	public void BackBtnAction() {
		if (VenderUnderUp_flg) {
			BM.BackBtnOnMouseDown("Vendor_Under");
			BM.UpScreen("Vendor_Bottom");
			VenderUnderUp_flg = false;
		}
	}
	
	void UpScreenSerifu(string Name) {
		
	}
	
	void StageTextProcessing(int num) {
		
		CM.CharaUpOn(StageText.Data[num].Charactor);
		
		CM.CharaNameChange(StageText.Data[num].Charactor);
		
		CM.CharacterFaceChange(StageText.Data[num].Charactor);
		
		TextLabel.text = StageText.Data[num].Text.Replace("¥n", "\n");
	}
	
	public void RedirectedOnTriggerEnter(Collider collider) {
		
	}
	
	public void RedirectedOnCollisionEnter(Collision collision) {
		
	}
	#endregion

	/// <summary>
	/// Remembers a pause and, on the next resume, shows an ad through the AdManager singleton when
	/// one exists.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus)
		{
			if (ispause == false) {
				ispause = true;
			}
		}
		else
		{
			if (ispause==true) {
				ispause = false;
				if(Singleton<AdManager>.Instance != null) {
					Singleton<AdManager>.Instance.GoodAdShow();
				}
			}
		}
	}

	/// <summary>
	/// aTime advances by half the frame time, so the fade from alpha 1 toward 0 lasts about twice
	/// sec seconds before cb runs.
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

	public void  ClearAction() {
		// The clear flag makes this run once; it also disables the slot's collider so the slot can
		// no longer be used.
		if (!clear) {
			AudioController.Play("tenkey_clear");
			StartCoroutine("KiraAction");
			clear_flg = true;
			Door_Close.renderer.enabled = false;	
			Door_Open.SetActive(true);
			clear = true;
			Slot_Up.collider.enabled = false;
		}
	}

	//きらきらアニメーション
	IEnumerator KiraAction() {
		// Shows the sparkles for 0.5 s and hides them for 0.5 s, then starts a fresh KiraAction by
		// name, so the blink repeats with a one-second period.
		for (int i = 0; i < 3; i++) {
			kira[i].renderer.enabled = true;
		}
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < 3; i++) {
			kira[i].renderer.enabled = false;
		}
		yield return new WaitForSeconds(0.5f);
		StopCoroutine("KiraAction");
		StartCoroutine("KiraAction");
	}

	//扉開くアニメーション
	private IEnumerator StageClear(float sec) {
			// Same door slide as in ManagerSt13: both halves ease toward ±200 and snap to ±175
			// once the right door passes 174.9. Door_Open's collider is then enabled, so tapping
			// it reaches BM.StageClear.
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
