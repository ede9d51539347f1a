/*
 * Runs a second puzzle stage with the same dialogue start and line-by-line SerifuChange.
 * GimmicAction routes taps by name. Using the selected card on the machinery reveals a drink once,
 * which grants an item and switches to the key view. Four panels each cycle through four
 * rotations, and when every panel is in state 1 the panels lock and the key-holder base becomes
 * tappable. Using the key there opens the door and starts StageClear, which slides the halves
 * apart and enables the open door for the final tap.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt20 : MonoBehaviour {

	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	public CharacterManager CM;
	public GameObject ClearObj;
	public GameObject UpScreenCloseBtn;
	public GameObject BtnTap;
	public UILabel TextLabel;
	public TextList StageText;
	int SerifuCnt=0;

	public GameObject Door_Open;
	public GameObject Door_Close;
	public GameObject Door_Left;
	public GameObject Door_Right;

	bool clearop_flg;
	
	bool VenderUnderUp_flg;
	bool clear_flg;
	
	/// <summary>
	/// key_* tracks the st12_card item and key2_* tracks the st20_key item. UseItem advances each
	/// pair through the up, in-use and cleared steps.
	/// </summary>
	bool key_useflg;
	bool key_upflg;
	
	bool key2_useflg;
	bool key2_upflg;

	bool stool_upflg;
	/// <summary>
	/// Set when the drink is dispensed, so the machinery gives it only once.
	/// </summary>
	bool drink_getflg;

	public GameObject St20_Drink;

	public GameObject Card_Up;
	public GameObject Card_Back;

	public tk2dSprite[] Input_sprt;
	public tk2dSprite[] Dummy_sprt;
	/// <summary>
	/// Rotation state 0–3 for each of the four panels. Every panel starts at 0.
	/// </summary>
	int[] input=new int[4];

	public GameObject St20_KeyHoldBase;
	public GameObject St20_KeyHold;

	bool ispause;

	void Start () {
		StartCoroutine("_Start");
	}

	IEnumerator _Start() {
		yield return new WaitForSeconds(1);
		BM.TextUp("TextUp");
		BtnTap.SetActive(true);
		SerifuChange();
	}
	
	/// <summary>
	/// Reads one entry ahead. A next entry of "End" marks this line as the last, so the close
	/// button replaces the tap button.
	/// </summary>
	public void SerifuChange(){
		if(StageText.Data[SerifuCnt+1].Charactor=="End"){
			StageTextProcessing(SerifuCnt);
			BtnTap.SetActive(false);
			UpScreenCloseBtn.SetActive(true);
			
		}else{
			StageTextProcessing(SerifuCnt);
		}
		SerifuCnt++;
	}

	/// <summary>
	/// The first call marks the item up, the second marks it in use, and the third clears both
	/// flags.
	/// </summary>
	void UseItem(string SpriteName){
		if(SpriteName=="st12_card"){
			if(!key_useflg && !key_upflg){
				key_upflg=true;
			}else if(!key_useflg && key_upflg){
				key_useflg=true;
			}else if(key_useflg && key_upflg){
				key_useflg=false;
				key_upflg=false;
			}
		}
		
		if(SpriteName=="st20_key"){
			if(!key2_useflg && !key2_upflg){
				key2_upflg=true;
			}else if(!key2_useflg && key2_upflg){
				key2_useflg=true;
			}else if(key2_useflg && key2_upflg){
				key2_useflg=false;
				key2_upflg=false;
			}
		}
	}

	/// <summary>
	/// Resets the pair belonging to the named item. Other names do nothing.
	/// </summary>
	public void ItemUseFlgOff(string SpriteName){
		if(SpriteName=="st12_card"){
			key_useflg=false;
			key_upflg=false;
		}

		if(SpriteName=="st20_key"){
			key2_useflg=false;
			key2_upflg=false;
		}
	}

	void GimmicAction(string GimmicName){
		if(GimmicName=="Vendor_Under"){
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("Vendor_Under");
			VenderUnderUp_flg=true;
		}
		
		if(GimmicName=="Door_Close"){

		}
		
		if(GimmicName=="Door_Open"){
			BM.StageClear();
		}

		if(GimmicName=="Stool_Up"){
			BM.BackBtnOnMouseDown("Stool");
			BM.UpScreen("Stool_Up");
			stool_upflg=true;
		}

		// The else-if makes one tap flip the card once. A separate if would see Card_Back and flip
		// it straight back.
		if(GimmicName=="Card_Up"){
			Card_Up.SetActive(false);
			Card_Back.SetActive(true);
		}else if(GimmicName=="Card_Back"){
			Card_Back.SetActive(false);
			Card_Up.SetActive(true);
		}

		if(GimmicName=="Machinery"){
			// Either card flag counts as holding the card. drink_getflg prevents a second
			// dispense.
			if((key_useflg || key_upflg) && !drink_getflg){
				AudioController.Play("st00_edy");
				key_useflg=false;
				key_upflg=false;
				drink_getflg=true;
				St20_Drink.SetActive(true);
			}
		}

		// Grants item 2 and switches to the key view. Hiding the drink object stops it from being
		// tapped again.
		if(GimmicName=="St20_Drink"){
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("st20_key");
			IM.ItemGet(2);
			St20_Drink.SetActive(false);
		}

		// Panels are named st20_Panal_N with N counting from 1, so st20_Panal_2 rotates index 1.
		// The check runs after every turn, so the puzzle is solved on the move that completes it.
		if(GimmicName.Contains("st20_Panal_")){
			AudioController.Play("st20_pazel");
			int value;
			int.TryParse(GimmicName.Replace ("st20_Panal_", string.Empty), out value);
			InputChange(value-1);
			InputCheck();
		}

		if(GimmicName=="St20_KeyHoldBase"){
			// Requires the key. It is consumed, the door objects are swapped to open, and the
			// slide animation starts.
			if(key2_useflg || key2_upflg){
				IM.UseItemViewDisable("st20_key");
				key2_useflg=false;
				key2_upflg=false;
				AudioController.Play("use_key");
				AudioController.Play("open_door");
				Door_Close.SetActive(false);
				Door_Open.SetActive(true);
				St20_KeyHold.SetActive(false);
				BM.BackBtnOnMouseDown("St20_KeyHold");
				StartCoroutine("StageClear",30f);
			}
		}


	}
	
	public void TapBtnAction(){
		
	}
	public void BackBtnAction(){
		if(VenderUnderUp_flg){
			BM.BackBtnOnMouseDown("Vendor_Under");
			BM.UpScreen("Vendor_Bottom");
			VenderUnderUp_flg=false;
		}
		if(stool_upflg){
			BM.BackBtnOnMouseDown("Stool_Up");
			BM.UpScreen("Stool");
			stool_upflg=false;
		}
	}
	void UpScreenSerifu(string  Name){
	}
	void StageTextProcessing(int num){
		CM.CharaUpOn(StageText.Data[num].Charactor);
		CM.CharaNameChange(StageText.Data[num].Charactor);
		CM.CharacterFaceChange(StageText.Data[num].Charactor);
		TextLabel.text =StageText.Data[num].Text.Replace("¥n","\n");
	}
	
	public void RedirectedOnTriggerEnter(Collider collider) {
	}
	
	public void RedirectedOnCollisionEnter(Collision collision) {
		
	}
	
	/// <summary>
	/// On the first resume after going to the background, an ad is requested if the AdManager
	/// singleton exists.
	/// </summary>
	void OnApplicationPause( bool pauseStatus ) {
		if( pauseStatus ) { // 裏に回ったとき
			if( !ispause ) {
				ispause = true;
			}
		} else if( ispause ) {  // 裏からアプリを開けたとき
			ispause = false;
			if( Singleton<AdManager>.Instance != null ) {
				Singleton<AdManager>.Instance.GoodAdShow();
			}
		}
	}

	public IEnumerator GoAlpha0( tk2dSprite sprite, float sec, System.Action cb ){
		float aTime =0;
		while(aTime<sec){
			aTime+= Time.deltaTime/ 2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1-aTime/sec);
			yield return 0;
		}
		if( cb != null ) cb();
		yield return 0;
	}
	
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb){
		float aTime =0;
		while(aTime<sec){
			aTime+= Time.deltaTime/ 2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
			yield return 0;
		}
		if( cb != null ) cb();
		yield return 0;
	}

	/// <summary>
	/// Moves the panel state 0→1→2→3→0 and turns both the visible and dummy sprite to match: state
	/// 0 is 90°, 1 is 180°, 2 is 270° and 3 is 0°. For example, the first tap moves a panel from 0
	/// to 1, turning it to 180°.
	/// </summary>
	public void InputChange(int num){
		if(input[num]==3){
			input[num]=0;
		}else{
			input[num]++;
		}
		
		switch(input[num]){
		case 0:
			Input_sprt[num].transform.localEulerAngles=new Vector3(0,0,90);
			Dummy_sprt[num].transform.localEulerAngles=new Vector3(0,0,90);
			break;
		case 1:
			Input_sprt[num].transform.localEulerAngles=new Vector3(0,0,180);
			Dummy_sprt[num].transform.localEulerAngles=new Vector3(0,0,180);
			break;
		case 2:
			Input_sprt[num].transform.localEulerAngles=new Vector3(0,0,270);
			Dummy_sprt[num].transform.localEulerAngles=new Vector3(0,0,270);
			break;
		case 3:
			Input_sprt[num].transform.localEulerAngles=new Vector3(0,0,0);
			Dummy_sprt[num].transform.localEulerAngles=new Vector3(0,0,0);
			break;
		}
	}

	public void InputCheck(){
		// Solved when every panel is in state 1, which takes one tap on each from the start. The
		// panel colliders are then disabled so they stop turning.
		if(input[0]==1 && input[1]==1 && input[2]==1 && input[3]==1){
			for(int i=0;i<4;i++){
				Input_sprt[i].collider.enabled=false;
			}
			St20_KeyHoldBase.collider.enabled=true;
			AudioController.Play("tenkey_clear");
		}
	}

	IEnumerator StageClear(float sec){
		float dtime=0;
		while(dtime<sec){
			dtime+=Time.deltaTime/2;
			// Each step interpolates each half from its current x toward ±200. When the right half
			// passes 174.9, both snap to ±175 and the open door's collider is enabled.
			float x=Mathf.Lerp(Door_Right.transform.localPosition.x,200,dtime/sec);
			float xx=Mathf.Lerp(Door_Left.transform.localPosition.x,-200,dtime/sec);
			Door_Right.transform.localPosition=new Vector3(x,Door_Right.transform.localPosition.y,Door_Right.transform.localPosition.z);
			Door_Left.transform.localPosition=new Vector3(xx,Door_Left.transform.localPosition.y,Door_Left.transform.localPosition.z);
			
			yield return new WaitForSeconds(0.01f);
			Debug.Log("aha-n_"+x);
			if(x>174.9f){
				Door_Right.transform.localPosition=new Vector3(175,Door_Right.transform.localPosition.y,Door_Right.transform.localPosition.z);
				Door_Left.transform.localPosition=new Vector3(-175,Door_Left.transform.localPosition.y,Door_Left.transform.localPosition.z);
				Door_Open.collider.enabled=true;
				yield break;
			}
		}
	}



}
