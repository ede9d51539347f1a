/*
 * Runs a stage of linked puzzles routed by name through GimmicAction. A slot dummy yields an item,
 * two parts combine into a key, a vending button costs coins and drops a cola, and a five-digit
 * keypad reveals Item2. Selection of each item is held in paired use/up flags that UseItem cycles
 * and GimmicAction reads. The key in either state unlocks the door, which swaps the door objects
 * and starts StageClear to slide the halves apart. _Start restores a collected prize from
 * PlayerPrefs before the first dialogue line, and KiraAction blinks three sprites throughout.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt25 : MonoBehaviour {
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
		//スロットダミー
		public GameObject SlotDummy;
		//スロット左ボタン
		public tk2dSprite Slot_Btn_03;
		//スロット右ボタン
		public tk2dSprite SlotBtnRight;
		//宝箱開いた状態
		public tk2dSprite Item2;

		public tk2dSprite[] Tk_Num;
		public tk2dSprite[] Tk_Input;
		public tk2dSprite[] Tk_InputNum;
		
		/// <summary>
		/// Per item, up alone and up plus use both count as selected; GimmicAction treats either
		/// flag as enough.
		/// </summary>
		private bool parts01_useflg;
		private bool parts01_upflg;
		
		private bool parts02_useflg;
		private bool parts02_upflg;
		
		private bool key_useflg;
		private bool key_upflg;
		
		public tk2dSprite[] kira;
		//隠し場所
		public tk2dSprite collection_prize;
		
		public tk2dSprite Vd_Input_03_sprt;
		public tk2dSprite St25_Cola;
		
		private bool St25_flg;
		
		private bool ispause = false;

		public int[] tk_num = new int[5];

		// Use this for initialization
		void Start (){
				//テキスト最初の状態
				StartCoroutine("_Start");
				
				// Runs for the life of the stage, because KiraAction restarts itself.
				StartCoroutine("KiraAction");
				
		}  
		
		IEnumerator _Start(){
				
				// The prize sprite changes only when the saved value is exactly "get"; a missing
				// key reads as "non" and leaves it unchanged.
				if(PlayerPrefs.GetString("collection_4","non")=="get"){
						collection_prize.SetSprite("tool_coin_red");
						collection_prize.color = new Color(1.0f,0,0,1.0f);
						collection_prize.transform.localScale = new Vector3(1,1,1);
				}
				
				// The prize check runs before this wait, so the restored sprite is already set
				// when the text appears.
				yield return new WaitForSeconds(1);
				BM.TextUp ("TextUp");
				BtnTap.SetActive(true);
				
				SerifuChange();
		}
		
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
				// Each item cycles through three states on repeated use: none → up → up and use →
				// none. For example, using the key three times returns both of its flags to false.
				if(SpriteName=="st25_parts_01"){
						
						if(!parts01_useflg && !parts01_upflg){
								
								parts01_upflg = true;
								
						}else if(!parts01_useflg && parts01_upflg){	
								
								parts01_useflg = true;
								
						}else if(parts01_useflg && parts01_upflg){	
								
								parts01_useflg = false;
								parts01_upflg = false;
						}
				}
				if(SpriteName=="st25_parts_02"){
						
						if(!parts02_useflg && !parts02_upflg){
								
								parts02_upflg = true;
								
						}else if(!parts02_useflg && parts02_upflg){	
								
								parts02_useflg = true;
								
						}else if(parts02_useflg && parts02_upflg){	
								
								parts02_useflg = false;
								parts02_upflg = false;
								
						}
				}
				
				if(SpriteName=="st25_key"){
						
						if(!key_useflg && !key_upflg){
								
								key_upflg = true;
								
						}else if(!key_useflg && key_upflg){	
								
								key_useflg = true;
								
						}else if(key_useflg && key_upflg){	
								
								key_useflg = false;
								key_upflg = false;
								
						}
				}
		}
		//アイテム使用(オフにする)
		public void ItemUseFlgOff (string SpriteName){		
		}
		
		//ギミックごとのアクションを記述
		void GimmicAction (string GimmicName){
				
				if(GimmicName=="Vendor_Under"){
						BM.BackBtnOnMouseDown("Vendor_Bottom");
						BM.UpScreen("Vendor_Under");
						VenderUnderUp_flg = true;
				}
				
				//扉を閉じる
				if(GimmicName=="Door_Close"){
						
						// Either key flag is enough. Both flags are cleared and the key view is
						// disabled, so the door needs a newly selected key to react this way
						// again.
						if(key_useflg || key_upflg){//鍵を使用していたら
								
								AudioController.Play("use_key");
								AudioController.Play("open_door");
								IM.UseItemViewDisable("st25_key");
								
								key_useflg = false;
								key_upflg = false;
								
								Door_Close.SetActive(false);
								Door_Open.SetActive(true);
								
								StartCoroutine("StageClear",30f);
						}
				}
				//クリア演出呼び出し
				if(GimmicName=="Door_Open"){
						BM.StageClear();
				}
				
				// Gives item 1 and disables the dummy's collider, and both slot button sprites
				// stop rendering.
				if(GimmicName=="SlotDummy"){
						IM.ItemGet(1);
						SlotDummy.collider.enabled = false;
						
						Slot_Btn_03.renderer.enabled = false;
						SlotBtnRight.renderer.enabled = false;
						
				}
				// Opens the cola close-up; St25_flg lets BackBtnAction return to the vendor's
				// bottom view.
				if(GimmicName=="St25_Cola"){
						BM.BackBtnOnMouseDown("Vendor_Bottom");
						BM.UpScreen("St25_Cola");
						
						St25_flg = true;
				}
				
				//数字入れる
				if(GimmicName.Contains("Tk_Input_")){
						AudioController.Play("btn_tenkey");
						int num;
						// The key index is the name's suffix minus one; for example, "Tk_Input_7"
						// gives index 6.
						int.TryParse(GimmicName.Replace("Tk_Input_",string.Empty), out num);
						InputChange(num -1);
				}
				
				if(GimmicName=="Tk_InputClear"){
						AudioController.Play("btn_tenkey");
						InputClear();
				}
				
				if(GimmicName=="Tk_InputOK"){
						InputCheck();
				}
				
				
				
				//アイテム入手
				if(GimmicName=="Parts_Up01"){
						
						// Tapping part 01 combines the parts only if part 02 is selected, and
						// tapping part 02 only if part 01 is; either way both are cleared and item
						// 3 is given.
						if(parts02_useflg || parts02_upflg){
								
								IM.UseItemViewDisable("st25_parts_01");
								IM.UseItemViewDisable("st25_parts_02");
								
								parts01_useflg = false;
								parts01_upflg = false;
								
								parts02_useflg = false;
								parts02_upflg = false;
								
								IM.ItemGet (3);//鍵を入手
								
								BM.BackBtnOnMouseDown("st25_parts_01");
								BM.UpScreen("st25_key");
						}
				}else if(GimmicName=="Parts_Up02"){
						
						if(parts01_useflg || parts01_upflg){
								
								IM.UseItemViewDisable("st25_parts_01");
								IM.UseItemViewDisable("st25_parts_02");
								
								parts01_useflg = false;
								parts01_upflg = false;
								
								parts02_useflg = false;
								parts02_upflg = false;
								
								IM.ItemGet (3);//鍵を入手
								
								BM.BackBtnOnMouseDown("st25_parts_02");
								BM.UpScreen("st25_key");
						}
				}
				
				// Takes 120 coins and disables the button's collider, so the drink can be bought
				// only once before SodaGet runs.
				if(GimmicName == "Vd_Input_03"){
						
						BM.CoinRemove(120);
						Vd_Input_03_sprt.collider.enabled = false;
						StartCoroutine("SodaGet");
				}
				
		}
		
		
		//タップボタンの処理を記述
		public void TapBtnAction (){
				
		}
		//戻るボタンを記述
		public void BackBtnAction (){
				// No return here, so when both flags are set, both close-ups are undone in turn
				// and the cola branch runs last.
				if(VenderUnderUp_flg){
						BM.BackBtnOnMouseDown("Vendor_Under");
						BM.UpScreen("Vendor_Bottom");
						VenderUnderUp_flg = false;
				}
				if(St25_flg){
						BM.BackBtnOnMouseDown("St25_Cola");
						BM.UpScreen("Vendor_Bottom");
						St25_flg = false;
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
		/// Shows the AdManager ad once on the resume that follows a pause, and only if an instance
		/// exists.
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
	/// Fades to alpha 0 over about twice sec in real time, because only half of deltaTime is added
	/// each frame; the callback runs afterwards.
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
	/// Fades alpha up toward 1 with the same half-speed timing, then runs the callback.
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
	
	IEnumerator KiraAction(){
			
			// Blinks the first three kira sprites, 0.5 s on and 0.5 s off, then restarts itself by
			// name.
			for (int i = 0; i< 3; i++) {
					kira[i].renderer.enabled = true;
			}
			yield return new WaitForSeconds(0.5f);
			
			for (int i = 0; i< 3; i++) {
					kira[i].renderer.enabled = false;
			}
			yield return new WaitForSeconds(0.5f);
			StopCoroutine("KiraAction");
			StartCoroutine("KiraAction");
			
	}
	
	/// <summary>
	/// Shows the pressed-button sprite for 0.1 s, restores it, then makes the cola appear.
	/// </summary>
	IEnumerator SodaGet(){
			Vd_Input_03_sprt.SetSprite("up07_btn_02");
			yield return new WaitForSeconds(0.1f);
			Vd_Input_03_sprt.SetSprite("up07_btn_01");
			St25_Cola.SetActive(true);
	}
	
	void InputChange(int num){
			string name;
			// Fills the first hidden slot with the pressed key's sprite and index; once all five
			// slots show, presses are ignored until InputClear.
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
			
			// Two wanted values are 0, the same as an empty slot, so the fifth slot must also be
			// visible. Without that check, entering 6, 3, 0, 4 would pass, because slot 4 still
			// holds 0.
			if(tk_num[0] == 6 && 
			   tk_num[1] == 3 && 
			   tk_num[2] == 0 &&
			   tk_num[3] == 4 &&
			   tk_num[4] == 0 &&
			   Tk_Num[4].renderer.enabled ){
					// Turns off the first 12 key colliders so input stops, then shows Item2 and
					// makes it tappable.
					for(int i=0;i<12;i++){
							Tk_Input[i].collider.enabled = false;
					}
					
					AudioController.Play("tenkey_clear");
					Item2.renderer.enabled = true;
					Item2.collider.enabled = true;
					
			}else{
					AudioController.Play("tenkey_miss");
			}
	}
	
	/// <summary>
	/// Zeroes and hides all five slots so entry restarts from slot 0.
	/// </summary>
	void InputClear(){
			for(int i=0;i<5;i++){
					tk_num[i] = 0;
					Tk_Num[i].renderer.enabled = false;
			}
	}
	
	/// <summary>
	/// Only the right half's x ends the loop: once it passes 174.9, both halves snap to ±175 and
	/// the open door's collider is enabled so the final tap can clear the stage.
	/// </summary>
	IEnumerator StageClear(float sec){
			
			
			float dtime = 0;
			while(dtime < sec ){
					
					dtime += Time.deltaTime /2;
		
					var x = Mathf.Lerp(Door_Right.transform.localPosition.x,200,dtime/sec);
					var xx = Mathf.Lerp(Door_Left.transform.localPosition.x,-200,dtime/sec);
					
					
					
					Door_Right.transform.localPosition = new Vector3(x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);

					Door_Left.transform.localPosition = new Vector3( xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
					
					yield return new WaitForSeconds(0.01f);
					Debug.Log("aha-n_"+ x); 
					
					
					if(x > 174.9f){
							Door_Right.transform.localPosition = new Vector3(175,  Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);

							Door_Left.transform.localPosition = new Vector3( -175, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
							
							Door_Open.collider.enabled = true;
							
							break;
					}
			}
			
	}
	
	
		
}
