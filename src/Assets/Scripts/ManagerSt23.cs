/*
 * Runs one escape stage where taps on named objects are routed through GimmicAction. A five-digit
 * keypad fills display slots through InputChange, is reset by InputClear and is checked by
 * InputCheck. A correct code sets clear_flg and turns the open door on. A later tap on the closed
 * door starts the StageClear coroutine, which slides both halves apart and then enables the open
 * door's collider, so a final tap on it calls BM.StageClear. Dialogue lines advance one per
 * SerifuChange call.
 */
using UnityEngine;
using System.Collections;
using System;

public class ManagerSt23 : MonoBehaviour {
		//マネージャーの変数
		public BtnManager BM;
		public UiManager UM;
		public ItemManager IM;
		public CharacterManager CM;
		//クリア演出のオブジェクト
		public GameObject ClearObj;
		//2画面背景選択ボタンオブジェクト
		public GameObject UpScreenCloseBtn;
		//Tapボタン
		public GameObject BtnTap;
		//テキストボックス
		public UILabel TextLabel;
		//StageText
		public TextList StageText;
		//セリフのカウント
		private int SerifuCnt = 0;
		//開いた扉
		public GameObject Door_Open;
		//閉じた扉
		public GameObject Door_Close;
		//扉の左扉
		public GameObject Door_Left;
		//扉の右扉
		public GameObject Door_Right;
		//クリア演出を当てるフラグ
		private bool clearop_flg = false;
		//自販機の下アップしている状態を管理っするフラグ
		private bool VenderUnderUp_flg;
		//クリアフラグ
		private bool clear_flg;
		//チョコアプ
		public tk2dSprite Choco_Up;

		/// <summary>
		/// Tk_Num holds the five display slots, which fill from left to right; Tk_InputNum holds
		/// one sprite per key, whose name is copied into a slot; Tk_Input holds the keys, and the
		/// first 12 lose their colliders on success.
		/// </summary>
		public tk2dSprite[] Tk_Num;
		public tk2dSprite[] Tk_Input;
		public tk2dSprite[] Tk_InputNum;

		private bool ispause = false;

		/// <summary>
		/// Holds the key index entered in each slot; 0 is both the initial value and the value
		/// InputClear writes back.
		/// </summary>
		public int[] tk_num = new int[5];

		// Use this for initialization
		void Start (){
				//テキスト最初の状態
				StartCoroutine("_Start");
		}  
		
		/// <summary>
		/// Only waits one second and shows no text; dialogue starts only when SerifuChange is
		/// called.
		/// </summary>
		IEnumerator _Start(){
				yield return new WaitForSeconds(1);
		}
		
		/// <summary>
		/// Shows the current line, then looks one entry ahead for "End". For data [A, B, End], the
		/// first call shows A; the second shows B, hides the tap button and shows the close button;
		/// SerifuCnt ends at 2.
		/// </summary>
		public void SerifuChange(){

				//最後のセリフの処理はここで行っています
				if(StageText.Data[SerifuCnt+1].Charactor=="End"){
						StageTextProcessing(SerifuCnt);
						//タップボタンを隠す
						BtnTap.SetActive(false);
						UpScreenCloseBtn.SetActive(true);
				}else{
						StageTextProcessing(SerifuCnt);
				}
				
				//カウントを増やす
				SerifuCnt++;
		}


		//アイテム使用(オフにしない)
		void UseItem (string SpriteName){

		}
		//アイテム使用(オフにする)
		public void ItemUseFlgOff (string SpriteName){		
		}

		//ギミックごとのアクションを記述
		void GimmicAction (string GimmicName){

				// Each check is a separate if rather than else-if, so every name is tested on each
				// call.
				if(GimmicName=="Vendor_Under"){
						BM.BackBtnOnMouseDown("Vendor_Bottom");
						BM.UpScreen("Vendor_Under");
						VenderUnderUp_flg = true;
				}
		
				//扉を閉じる
				if(GimmicName=="Door_Close"&&clear_flg&&!clearop_flg){
						AudioController.Play("open_door");
						StartCoroutine("StageClear",30f);
						clearop_flg = true;
				}
				//クリア演出呼び出し
				if(GimmicName=="Door_Open"){
						BM.StageClear();
				}
				//アイテム入手
				if (GimmicName=="Choco_Up"){
						AudioController.Play("st19-23_candy");
						//当たり判定をオフに
						Choco_Up.collider.enabled = false;
						IM.ItemGet(2);
						BM.BackBtnOnMouseDown("st23_choco");
						BM.UpScreen("st23_chocolate");
				}
				if(GimmicName.Contains("Tk_Input_")){
						AudioController.Play("btn_tenkey");
						int num;
						// The key number comes from the name's suffix, and InputChange receives it
						// minus one; for example, "Tk_Input_3" gives index 2.
						int.TryParse(GimmicName.Replace("Tk_Input_",string.Empty), out num);
						InputChange(num -1);
				}

				if(GimmicName=="Tk_InputClear"){
						InputClear();
				}
				if(GimmicName=="Tk_InputOK"){
						InputCheck();
				}
		}
		
		
		//タップボタンの処理を記述
		public void TapBtnAction (){
				
		}
		//戻るボタンを記述
		public void BackBtnAction (){
				// Undoes the close-up of the vendor's underside opened in GimmicAction, and
				// returns so that nothing after it runs.
				if(VenderUnderUp_flg){
						BM.BackBtnOnMouseDown("Vendor_Under");
						BM.UpScreen("Vendor_Bottom");
						VenderUnderUp_flg = false;
						return;
				}
		}
		
		//演出で必要な画像を背景にし、アップにする
		void UpScreenSerifu (string Name){
		}
		
		//textの処理はここに記述。
		void StageTextProcessing(int num){
				CM.CharaUpOn(StageText.Data[num].Charactor);
				CM.CharaNameChange(StageText.Data[num].Charactor);
				CM.CharacterFaceChange(StageText.Data[num].Charactor);
				// Turns the literal "¥n" in the stage text into real line breaks before it is
				// shown.
				TextLabel.text = StageText.Data[num].Text.Replace("¥n","\n");
		}
		
		//WallScriptからこの関数が呼ばれたら
		//ItemScriptのOnMouseUpメソッド前に記述した処理がされます
		public void RedirectedOnTriggerEnter(Collider collider){
		}
		
		public void RedirectedOnCollisionEnter(Collision collision){
				//raycastがbox当たり判定の時はOn〜に、meshにあたる時はOnCollisionを使ってください
		}

		/// <summary>
		/// ispause makes the ad show once per pause-and-resume cycle, and only when an AdManager
		/// instance exists.
		/// </summary>
		void OnApplicationPause(bool pauseStatus) {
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
	/// Because aTime grows by half of deltaTime, fading out to alpha 0 takes about twice sec in
	/// real time; for example, sec = 1 takes about 2 seconds. The callback runs after the loop
	/// ends.
	/// </summary>
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb) {
			float aTime = 0;
			while (aTime < sec)
			{
					aTime += Time.deltaTime / 2;
					sprite.color = new Color(
							sprite.color.r,
							sprite.color.g,
							sprite.color.b,
							1 - aTime / sec
							);
					yield return 0;
			}
			if (cb != null)
			{
					cb();
			}
			yield return 0;
	}

	/// <summary>
	/// Mirror of GoAlpha0: alpha rises from 0 toward 1 over about twice sec, then the callback
	/// runs.
	/// </summary>
	public IEnumerator GoAlpha255 (tk2dSprite sprite, float sec, System.Action cb) {
			float aTime = 0;
			while (aTime < sec)
			{
					aTime += Time.deltaTime / 2;
					sprite.color = new Color(
							sprite.color.r,
							sprite.color.g,
							sprite.color.b,
							aTime / sec
							);
					yield return 0;
			}
			if (cb != null)
			{
					cb();
			}
			yield return 0;
	}
	
	void InputChange(int num){
			string name;
			// Puts the key into the first hidden slot, so at most five keys are taken; once every
			// slot is visible, further presses change nothing until InputClear.
			if(!Tk_Num[0].renderer.enabled){
					name = Tk_InputNum[num].GetCurrentSpriteDef().name;

					
					Tk_Num[0].renderer.enabled = true;
					Tk_Num[0].SetSprite(name);
					tk_num[0] = num;
			}else if(!Tk_Num[1].renderer.enabled){
					name = Tk_InputNum[num].GetCurrentSpriteDef().name;
					
					Tk_Num[1].renderer.enabled = true;
					Tk_Num[1].SetSprite(name);
					tk_num[1] = num;
			}else if(!Tk_Num[2].renderer.enabled){
					name = Tk_InputNum[num].GetCurrentSpriteDef().name;
					
					Tk_Num[2].renderer.enabled = true;
					Tk_Num[2].SetSprite(name);
					tk_num[2] = num;
			}else if(!Tk_Num[3].renderer.enabled){
					name = Tk_InputNum[num].GetCurrentSpriteDef().name;
					
					Tk_Num[3].renderer.enabled = true;
					Tk_Num[3].SetSprite(name);
					tk_num[3] = num;
			}else if(!Tk_Num[4].renderer.enabled){
					name = Tk_InputNum[num].GetCurrentSpriteDef().name;
					
					Tk_Num[4].renderer.enabled = true;
					Tk_Num[4].SetSprite(name);
					tk_num[4] = num;
			}
			
	}
	
	void InputCheck(){
			
			// Compares the stored key indices slot by slot. Each wanted value is nonzero, so slots
			// left empty (value 0) can never match.
			if(tk_num[0] == 2 && 
			   tk_num[1] == 3 && 
			   tk_num[2] == 7 &&
			   tk_num[3] == 2 &&
			   tk_num[4] == 7 ){
					// Turning off the key colliders stops any more input after success.
					for(int i=0;i<12;i++){
							Tk_Input[i].collider.enabled = false;
					}
					
					AudioController.Play("tenkey_clear");
					clear_flg = true; 					
					Door_Close.renderer.enabled = false;
					Door_Open.SetActive(true);
					BM.BackBtnOnMouseDown ("St23_Change");
					
			}else{
					AudioController.Play("tenkey_miss");
			}
	}
	
	/// <summary>
	/// Hides all five slots and zeroes their values, so InputChange starts again from slot 0.
	/// </summary>
	void InputClear(){
			for(int i=0;i<5;i++){
					tk_num[i] = 0;
					Tk_Num[i].renderer.enabled = false;
			}
	}
	
	IEnumerator StageClear(float sec){
			

			float dtime = 0;
			while(dtime < sec ){
					
					dtime += Time.deltaTime /2;
		
					// Each step lerps from the current position rather than the start position, so
					// each step closes a fraction dtime/sec of the remaining gap and the motion
					// slows as it goes.
					var x = Mathf.Lerp(Door_Right.transform.localPosition.x,200,dtime/sec);
					var xx = Mathf.Lerp(Door_Left.transform.localPosition.x,-200,dtime/sec);
					
					
					
					Door_Right.transform.localPosition = new Vector3(x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);

					Door_Left.transform.localPosition = new Vector3( xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
					
					yield return new WaitForSeconds(0.01f);
					Debug.Log("aha-n_"+ x); 
					
					
					// The loop stops once the right half passes 174.9, snapping both halves to
					// ±175 short of the 200 target, and then makes the open door tappable.
					if(x > 174.9f){
							Door_Right.transform.localPosition = new Vector3(175,  Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);

							Door_Left.transform.localPosition = new Vector3( -175, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
							
							Door_Open.collider.enabled = true;
							
							break;
					}
			}
			
	}
	
	
	
	
}
