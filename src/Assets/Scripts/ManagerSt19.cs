/*
 * Runs one puzzle stage. A coroutine started from Start waits a second, opens the dialogue panel
 * and shows the first line of StageText, and each later SerifuChange call shows the next line.
 * GimmicAction and UseItem take the string names of tapped objects and selected items. Paired
 * flags record whether the cellophane or the tag is selected, and these flags gate the maze and
 * cellophane gimmicks. Key taps fill up to five display slots, and a correct entry sets clear_flg
 * so that a tap on the closed door slides its halves apart through StageClear.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt19 : MonoBehaviour {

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
	/// Index of the next StageText entry to show. SerifuChange also reads the entry after it, so
	/// the list needs one more entry after the last spoken line.
	/// </summary>
	int SerifuCnt=0;

	public GameObject Door_Open;
	public GameObject Door_Close;
	public GameObject Door_Left;
	public GameObject Door_Right;

	/// <summary>
	/// Set when the door coroutine starts, so that more taps on Door_Close don't start it again.
	/// </summary>
	bool clearop_flg;

	bool VenderUnderUp_flg;
	bool clear_flg;

	/// <summary>
	/// UseItem moves each pair through three states: (false,false), then (false,true) for "up",
	/// then (true,true) for "in use", then back to (false,false).
	/// </summary>
	bool cel_useflg;
	bool cel_upflg;

	bool tag_useflg;
	bool tag_upflg;

	/// <summary>
	/// Latched once the candy prize has been seen, after which Update stops checking.
	/// </summary>
	bool st19_bear_getflg;

	public tk2dSprite Mouth_Top;
	public tk2dSprite Item2;
	public tk2dSprite	St19_Cellophane;

	public tk2dSprite[] Tk_Num;
	public tk2dSprite[] Tk_Input;
	public tk2dSprite[] Tk_InputNum;
	/// <summary>
	/// Holds zero-based key indices for the five slots. A cleared slot also holds 0, so a slot's
	/// value only counts while its Tk_Num renderer is enabled.
	/// </summary>
	public int[] tk_num=new int[5];

	public tk2dSprite		St19_Dummy;

	bool ispause;

	void Start () {
		StartCoroutine("_Start");
	}
	
	
	// Update is called once per frame
	void Update () {
		if(st19_bear_getflg){
			return;
		}
		// On the first frame the minigame's prize name matches, the mouth sprite changes, Item2
		// appears and the dummy is hidden, all in the same frame.
		if(MiM.CD.get_prize_name == "st19_candy"){
			Mouth_Top.SetSprite("up02_top_02");
			Item2.SetActive(true);
			st19_bear_getflg=true;
			St19_Dummy.renderer.enabled=false;
		}
	}

	IEnumerator _Start() {
		yield return new WaitForSeconds(1);
		BM.TextUp("TextUp");
		BtnTap.SetActive(true);
		SerifuChange();
	}

	public void SerifuChange(){
		// Checks one entry ahead. If the next entry's Charactor is "End", this line is the last
		// one, so the tap button is hidden and the close button is shown.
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
	/// Each call advances the named item's flag pair by one step. No branch matches the
	/// (true,false) state, so a pair in that state stays as it is.
	/// </summary>
	void UseItem(string SpriteName){
		if(SpriteName=="st19_cellophane"){
			if(!cel_useflg && !cel_upflg){
				cel_upflg=true;
			}else if(!cel_useflg && cel_upflg){
				cel_useflg=true;
			}else if(cel_useflg && cel_upflg){
				cel_useflg=false;
				cel_upflg=false;
			}
		}

		if(SpriteName=="st19_tag"){
			if(!tag_useflg && !tag_upflg){
				tag_upflg=true;
			}else if(!tag_useflg && tag_upflg){
				tag_useflg=true;
			}else if(tag_useflg && tag_upflg){
				tag_useflg=false;
				tag_upflg=false;
			}
		}
	}

	/// <summary>
	/// Clears only the tag pair. The cellophane name has no effect here.
	/// </summary>
	public void ItemUseFlgOff(string SpriteName){
		if(SpriteName=="st19_tag"){
			tag_useflg=false;
			tag_upflg=false;
		}
	}

	void GimmicAction(string GimmicName){
		if(GimmicName=="Vendor_Under"){
			// BackBtnOnMouseDown takes the current view and UpScreen the new one.
			// VenderUnderUp_flg lets BackBtnAction swap the two back.
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("Vendor_Under");
			VenderUnderUp_flg=true;
		}

		// Fires only after the keypad is solved (clear_flg), and only once (clearop_flg).
		if(GimmicName=="Door_Close" && clear_flg && !clearop_flg){
			AudioController.Play("open_door");
			StartCoroutine("StageClear",30f);
			clearop_flg=true;
		}

		if(GimmicName=="Door_Open"){
			BM.StageClear();
		}

		if(GimmicName=="Candy_Up"){
			AudioController.Play("st19-23_candy");
			IM.ItemGet(3);
			IM.UseItemViewDisable("st19_candy");
			BM.BackBtnOnMouseDown("st19_candy");
			BM.UpScreen("st19_cellophane");
		}

		// Either flag of the cellophane pair counts as holding it. Using it here resets the pair
		// and shows the cellophane sprite.
		if(GimmicName=="St19_Maze"){
			if(cel_useflg || cel_upflg){
				IM.UseItemViewDisable("st19_cellophane");
				cel_useflg=false;
				cel_upflg=false;
				St19_Cellophane.renderer.enabled=true;
			}
		}

		if(GimmicName=="Cellophane_Up"){
			// Requires the tag. It resets both flag pairs, hides the cellophane item view and
			// switches to the tag close-up.
			if(tag_useflg || tag_upflg){
				IM.UseItemViewDisable("st19_cellophane");
				tag_useflg=false;
				tag_upflg=false;
				cel_useflg=false;
				cel_upflg=false;
				St19_Cellophane.renderer.enabled=true;
				BM.BackBtnOnMouseDown("st19_cellophane");
				BM.UpScreen("st19_tag");
			}
		}

		// Keys are named Tk_Input_N with N counting from 1. For example, Tk_Input_3 parses to 3
		// and is stored as index 2.
		if(GimmicName.Contains("Tk_Input_")){
			AudioController.Play("btn_tenkey");
			int value;
			int.TryParse(GimmicName.Replace ("Tk_Input_", string.Empty), out value);
			InputChange(value-1);
		}

		if(GimmicName=="Tk_InputClear"){
			AudioController.Play("btn_tenkey");
			InputClear();
		}

		if(GimmicName=="Tk_InputOK"){
			InputCheck();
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
	}
	void UpScreenSerifu(string  Name){
	}
	/// <summary>
	/// Shows entry num. The Charactor value drives the portrait, nameplate and face, and each "¥n"
	/// sequence in the text becomes a real line break.
	/// </summary>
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
	/// The flag marks a trip to the background. On the first resume after that, an ad is requested
	/// if the AdManager singleton exists.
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

	/// <summary>
	/// Halving deltaTime makes the fade take about twice sec in real time; for example, sec=1 takes
	/// about 2 seconds. The callback runs once the loop ends.
	/// </summary>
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
	
	/// <summary>
	/// Works like GoAlpha0 but raises alpha from 0 toward 1 at the same halved rate.
	/// </summary>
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
	/// Copies the pressed key's sprite into the first slot whose renderer is off. Once all five
	/// slots are shown, further presses change nothing until InputClear.
	/// </summary>
	void InputChange(int num){
		if(!Tk_Num[0].renderer.enabled){
			string sprtname=Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[0].renderer.enabled=true;
			Tk_Num[0].SetSprite(sprtname);
			tk_num[0]=num;
		}else if(!Tk_Num[1].renderer.enabled){
			string sprtname=Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[1].renderer.enabled=true;
			Tk_Num[1].SetSprite(sprtname);
			tk_num[1]=num;
		}else if(!Tk_Num[2].renderer.enabled){
			string sprtname=Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[2].renderer.enabled=true;
			Tk_Num[2].SetSprite(sprtname);
			tk_num[2]=num;
		}else if(!Tk_Num[3].renderer.enabled){
			string sprtname=Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[3].renderer.enabled=true;
			Tk_Num[3].SetSprite(sprtname);
			tk_num[3]=num;
		}else if(!Tk_Num[4].renderer.enabled){
			string sprtname=Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[4].renderer.enabled=true;
			Tk_Num[4].SetSprite(sprtname);
			tk_num[4]=num;
		}
	}

	void InputCheck(){
		// Requires the fifth slot to be visible, since slots fill in order. The stored indices
		// 0,0,2,3,0 come from the keys Tk_Input_1,1,3,4,1. On a match, the twelve key colliders
		// are turned off to block further input.
		if(tk_num[0]==0 && tk_num[1]==0 && tk_num[2]==2 && tk_num[3]==3 && tk_num[4]==0 && Tk_Num[4].renderer.enabled){
			for(int i=0;i<12;i++){
				Tk_Input[i].collider.enabled=false;
			}
			AudioController.Play("tenkey_clear");
			clear_flg=true;
			Door_Close.renderer.enabled=false;
			Door_Open.SetActive(true);
			BM.BackBtnOnMouseDown("St19_Change");
		}else{
			AudioController.Play("tenkey_miss");
		}
	}

	void InputClear(){
		// Clearing all five slots makes the next press land in slot 0 again.
		for(int i=0;i<5;i++){
			tk_num[i]=0;
			Tk_Num[i].renderer.enabled=false;
		}
	}

	IEnumerator StageClear(float sec){
		float dtime=0;
		while(dtime<sec){
			dtime+=Time.deltaTime/2;
			// Each step interpolates from the current x toward ±200, and the start point moves
			// every step. Once the right half passes 174.9, both halves snap to ±175 and the open
			// door becomes tappable.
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
