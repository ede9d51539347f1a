/*
 * Runs a stage whose lock has three dials, each stepped from 1 to 7 by a different input: tilting
 * the device moves dial 0, an upward swipe on a collider tagged "Touch" moves dial 1, and tapping
 * Input_03 moves dial 2. Update polls touch and the accelerometer every frame until clear_flg is
 * set. Each step is followed by InputCheck, which on the right combination swaps in the open door;
 * tapping the closed door then runs StageClear. Start flags the shared minigame data and starts a
 * blinking loop.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt24 : MonoBehaviour {
		//マネージャーの変数
		public BtnManager BM;
		public UiManager UM;
		public ItemManager IM;
		public CharacterManager CM;
		public MinigameManager MiM;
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
		
		/// <summary>
		/// Tilt flags; one dial step needs a reading past -0.7 and then one past 0.7, in either
		/// order, before the triggering positive reading.
		/// </summary>
		private bool shake_left;
		private bool shake_right;
		
		public GameObject St24_Hint;
		
		public tk2dSprite[] Input_sprt;
		
		/// <summary>
		/// Touch position at Began, offset from it at the last Moved, and position at Ended.
		/// </summary>
		public Vector2 Start_Pos;
		public Vector2 Direction_Pos;
		public Vector2 End_Pos;
		
		public Vector2 direction;
		
		public GameObject[] ShootKey;
		
		
		public tk2dSprite[] kira;
		
		private bool ispause = false;
		
		/// <summary>
		/// Dial values, 0 before the first step and then cycling 1 to 7.
		/// </summary>
		private int[] input = new int[3];
		
		// Use this for initialization
		void Start (){
				//テキスト最初の状態
				MiM.ShD.st24_flg = true;
				StartCoroutine("_Start");
				
				StartCoroutine("KiraAction");
		}
		
		/// <summary>
		/// Once clear_flg is set, all touch and tilt input stops.
		/// </summary>
		void Update (){
				
				if (clear_flg) {
						return;
				}
				
				Swipe();
				
				float a = Input.acceleration.x;
				if (a > 0.7)
				{
						// Only the positive reading can complete a shake; both flags reset, so the
						// next step needs a fresh pair of readings.
						shake_left = true;
						if (shake_left && shake_right)
						{
								shake_left = false;
								shake_right = false;
								InputChange(0);
								InputCheck();
						}
				}
				
				if (a < -0.7)
				{
						shake_right = true;
				}
				
				// While the shared minigame reports cleared, this runs every frame: it shows the
				// hint, sets BM.st24_flg and disables every ShootKey collider.
				if(MiM.ShD.st24_clearflg){
						St24_Hint.SetActive(true);
						BM.st24_flg = true;
						for(int i=0;i<ShootKey.Length;i++){
								ShootKey[i].collider.enabled = false;
						}
				}
		} 
		
		/// <summary>
		/// After one second, raises the text box, shows the tap button and displays the first line.
		/// </summary>
		IEnumerator _Start(){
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
				if(GimmicName=="Door_Close"&&clear_flg&&!clearop_flg){
						AudioController.Play("open_door");
						StartCoroutine("StageClear",30f);
						clearop_flg = true;
				}
				//クリア演出呼び出し
				if(GimmicName=="Door_Open"){
						BM.StageClear();
				}
				// The third dial moves by tapping and, like the other two, is checked right away,
				// so no confirm button is needed.
				if(GimmicName=="Input_03"){
						AudioController.Play("btn_tenkey");
						InputChange(2);
						InputCheck();
				}
				
		}
		
		
		//タップボタンの処理を記述
		public void TapBtnAction (){
				
		}
		//戻るボタンを記述
		public void BackBtnAction (){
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
				TextLabel.text = StageText.Data[num].Text.Replace("¥n","\n");
		}
		
		//WallScriptからこの関数が呼ばれたら
		//ItemScriptのOnMouseUpメソッド前に記述した処理がされます
		public void RedirectedOnTriggerEnter(Collider collider){
		}
		
		public void RedirectedOnCollisionEnter(Collision collision){
				//raycastがbox当たり判定の時はOn〜に、meshにあたる時はOnCollisionを使ってください
		}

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
	
	/// <summary>
	/// Steps a dial 0→1→…→7→1. The sprite name is built from the value; for example, 3 gives
	/// "up_tenkey_mark_03".
	/// </summary>
	void InputChange(int num){
			
			if(input[num]==7){
					input[num] = 1;
			}else{
					input[num]++;
			}
			Input_sprt[num].SetSprite("up_tenkey_mark_0"+input[num]);
			
	}
	
	void InputCheck(){
			
			// Checked after every step with no miss sound. Dial 2 reads 1 after one tap and again
			// after eight.
			if(input[0] == 3 && 
			   input[1] == 5 && 
			   input[2] == 1){
					for(int i=0;i<Input_sprt.Length;i++){
							Input_sprt[i].collider.enabled = false;
					}
					
					AudioController.Play("tenkey_clear");
					clear_flg = true; 					
					Door_Close.renderer.enabled = false;
					Door_Open.SetActive(true);
					BM.BackBtnOnMouseDown ("St24_Change");
			}
	}
	
	void Swipe(){
			
			// Only single-finger touches count. Each phase is handled only if its raycast hits a
			// collider tagged "Touch", so a release off such a collider never reaches SwipeCheck.
			if(Input.touchCount == 1){
					Touch tData = Input.GetTouch(0);
					Ray inputRay = Camera.main.ScreenPointToRay(tData.position);
					RaycastHit inputHit;
					if (!Physics.Raycast(inputRay, out inputHit, Mathf.Infinity))
							return;
					if (inputHit.collider.tag=="Touch"){		
							switch(tData.phase){
							case TouchPhase.Began:
									// Began resets the offset, so a tap without movement leaves
									// (0, 0).
									Start_Pos = tData.position; Direction_Pos = new Vector2(0, 0);
									break;
									
							case TouchPhase.Moved:
									Direction_Pos = tData.position - Start_Pos;
									
									break;
									
							case TouchPhase.Ended:
									End_Pos = tData.position;
									
									SwipeCheck();
									break;
									
							}
					}
			}
	}
	
	void SwipeCheck(){
			
			// Picks the larger axis of the offset. Equal magnitudes, including a zero offset, pick
			// neither direction. Screen y grows upward, so a positive y means up.
			if(Mathf.Abs(Direction_Pos.y) < Mathf.Abs(Direction_Pos.x)){
					if(0 < Direction_Pos.x){
							Debug.Log("Flick : Right");
							SwipeAction(3);
					}else{
							Debug.Log("Flick : Left");
							SwipeAction(4);
					}
			}else if(Mathf.Abs(Direction_Pos.x) < Mathf.Abs(Direction_Pos.y)){
					if(0 < Direction_Pos.y){
							Debug.Log("Flick : Up");				
							SwipeAction(1);
					}else{
							Debug.Log("Flick : Down");
							SwipeAction(2);
					}
			}
	}
	
	/// <summary>
	/// Of the four directions, only up (1) moves a dial; the others do nothing.
	/// </summary>
	void SwipeAction (int num){
			
			if(num == 1){ //上
					InputChange(1);
					InputCheck();
			}
	}
	
	/// <summary>
	/// Same door slide as clear animations elsewhere: each step lerps a fraction of the remaining
	/// gap, and the loop stops past 174.9 with snaps to ±175 and the open door's collider enabled.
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
	
	/// <summary>
	/// Shows the first two kira sprites for 0.5 s and hides them for 0.5 s, then restarts itself by
	/// name, so it blinks with a one-second period for as long as the object runs coroutines.
	/// </summary>
	IEnumerator KiraAction(){
			
			for (int i = 0; i< 2; i++) {
					kira[i].renderer.enabled = true;
			}
			yield return new WaitForSeconds(0.5f);
			
			for (int i = 0; i< 2; i++) {
					kira[i].renderer.enabled = false;
			}
			yield return new WaitForSeconds(0.5f);
			StopCoroutine("KiraAction");
			StartCoroutine("KiraAction");
			
	}
	
		
}
