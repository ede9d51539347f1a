/*
 * Drives the conversation window and the collection panel. Start finds the character, face and
 * name sprites under "Character" and hides both portraits, and the other methods work on the
 * references it assigns. Callers open the window with CharaFaceOn and pick a portrait and
 * expression with CharaUpOn. SerifuChange maps an item key to an index into ItemText and writes
 * that entry's speaker name plate and text into the label. CollectionOn shows the collection
 * panel, brightens KobitoSprite, and enables the close button only after the brightening ends.
 */
using UnityEngine;
using System.Collections;
using System;

public class CharacterManager : MonoBehaviour {

	private BtnManager BM;

	public GameObject CharacterObj;
	public GameObject TextFrameObj;
	public UILabel TextLabel;

	public UI2DSprite Mariko_sprt;
	public UISprite MarikoFace_sprt;

	public UI2DSprite Luiko_sprt;
	public UISprite LuikoFace_sprt;

	public UISprite MarikoName_sprt;
	public UISprite LuikoName_sprt;
	
	public GameObject CollectionObj;
	public tk2dSprite KobitoSprite;
	public tk2dSprite CollectionCloseBtnSprite;

	public TextList ItemText;
	
	void Start () {
		// GameObject.Find returns null when no active object has the given name, so a missing
		// object makes the chained GetComponent call fail here with a null reference.
		BM = GameObject.Find("BtnManager").GetComponent<BtnManager>();
		CharacterObj    = GameObject.Find("Character");

		TextFrameObj    = GameObject.Find("TextFrameBase");
		
		// The face and name sprites are children of each base, so turning a base off also hides
		// its face and name plate.
		Mariko_sprt     = CharacterObj.transform.Find("MarikoBase").GetComponent<UI2DSprite>();
		MarikoFace_sprt = CharacterObj.transform.Find("MarikoBase/MarikoFace").gameObject.GetComponent<UISprite>();
		MarikoName_sprt = CharacterObj.transform.Find("MarikoBase/MarikoName").gameObject.GetComponent<UISprite>();

		Luiko_sprt      = CharacterObj.transform.Find("LuikoBase").GetComponent<UI2DSprite>();
		LuikoFace_sprt  = CharacterObj.transform.Find("LuikoBase/LuikoFace").gameObject.GetComponent<UISprite>();
		LuikoName_sprt  = CharacterObj.transform.Find("LuikoBase/LuikoName").gameObject.GetComponent<UISprite>();

		// Both portraits start hidden until CharaUpOn picks one.
		Mariko_sprt.gameObject.SetActive(false);
		Luiko_sprt.gameObject.SetActive(false);
		
	}

	//会話ウィンドウを開く
	public void CharaFaceOn(){
		CharacterObj.SetActive(true);
		TextFrameObj.SetActive(true);
	}
	//会話ウィンドウを閉じる
	public void CharaFaceOff(){
		// Closing also hides both name plates so the next line starts with no speaker shown;
		// CharaNameChange is the only method here that turns them back on.
		CharacterObj.SetActive(false);
		TextFrameObj.SetActive(false);
		MarikoName_sprt.gameObject.SetActive(false);
		LuikoName_sprt.gameObject.SetActive(false);
	}
	//会話時のキャラ顔グラ表示
	public void CharaUpOn(string CharaName){
		//選定したキャラを表示
		if(CharaName.Contains("Mariko_")){
			// The match is by substring, so "Mariko_Happy" still shows Mariko's portrait even
			// though CharacterFaceChange has no face for that name and only logs it.
			Mariko_sprt.gameObject.SetActive(true);
			Luiko_sprt.gameObject.SetActive(false);
		}else if(CharaName.Contains("Luiko_")){
			Luiko_sprt.gameObject.SetActive(true);
			Mariko_sprt.gameObject.SetActive(false);
		}
		// Called for every name, so a name with neither prefix changes no portrait but still
		// reaches the face switch.
		CharacterFaceChange(CharaName);
	}

	//会話時のキャラ顔グラ非表示
	public void CharaUpOff(string CharaName){
		//選定したキャラを非表示
		if(CharaName.Contains("Mariko_")){
			// Only the named character is hidden; the other portrait keeps its current state.
			Mariko_sprt.gameObject.SetActive(false);
		}else if(CharaName.Contains("Luiko_")){
			Luiko_sprt.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hides both portraits whatever the speaker, leaving the window and name plates as they are.
	/// </summary>
	public void CharaUpAllOff(){
		Mariko_sprt.gameObject.SetActive(false);
		Luiko_sprt.gameObject.SetActive(false);
	}

	//会話時のキャラ表情表示
	public void CharacterFaceChange (string SpriteName){
		// Unlike the visibility checks this needs an exact name, and only five names set a face.
		switch (SpriteName) {
		case "Mariko_Normal":
			MarikoFace_sprt.spriteName = "chara_face_01_normal";
			break;
		case "Mariko_Trouble":
			MarikoFace_sprt.spriteName = "chara_face_01_trouble";
			break;
		case "Luiko_Normal":
			LuikoFace_sprt.spriteName = "chara_face_02_normal";
			break;
		case "Luiko_Trouble":
			LuikoFace_sprt.spriteName = "chara_face_02_trouble";
			break;
		case "Luiko_Happy":
			LuikoFace_sprt.spriteName = "chara_face_02_happy";
			break;
		// An unknown name leaves both faces as they were and only logs.
		default:
			Debug.Log ("NoSprite:" + SpriteName);
			break;
		}

	}
	//喋っているキャラの名前を表示
	public void CharaNameChange(string CharaName){
		//選定したキャラの名前を表示
		if(CharaName.Contains("Mariko_")){
			// Name plates are only switched on here, so one shown for an earlier line stays on
			// until CharaFaceOff hides both.
			MarikoName_sprt.gameObject.SetActive(true);
		}else if(CharaName.Contains("Luiko_")){
			LuikoName_sprt.gameObject.SetActive(true);
		}
	}



	/// <summary>
	/// Each key selects a fixed position in ItemText.Data. The numbers are not contiguous and do
	/// not follow key order (st14_doll_2 maps to 56), so check any new entry's position against the
	/// list itself.
	/// </summary>
	public void SerifuChange(string Name){
		switch (Name) {
		case  "st02_sketchbook":        StageTextProcessing(0); break;
		case  "st02_tenkey_colorpen":   StageTextProcessing(1); break;
		case  "st03_gingercookie_face": StageTextProcessing(2); break;
		case  "st03_checkcookie":       StageTextProcessing(3); break;
		case  "st03_pretzelscookie":    StageTextProcessing(4); break;
		case  "st03_bansouko":          StageTextProcessing(5); break;
		case  "st04_cake":              StageTextProcessing(6); break;
		case  "st04_cake_candle":       StageTextProcessing(7); break;
		case  "st04_match":             StageTextProcessing(8); break;
		case  "st05_candy_1":           StageTextProcessing(9); break;
		case  "st05_candy_2":           StageTextProcessing(10); break;
		case  "st05_gom":               StageTextProcessing(11); break;
		case  "st05_hairgom":           StageTextProcessing(12); break;
		case  "st07_memo_1":            StageTextProcessing(13); break;
		case  "st07_memo_2":            StageTextProcessing(14); break;
		case  "st07_memo":              StageTextProcessing(15); break;
		case  "st07_handkerchief":      StageTextProcessing(16); break;
		case  "st08_pie":               StageTextProcessing(17); break;
		case  "st08_mince":             StageTextProcessing(18); break;
		case  "st08_pie_mince":         StageTextProcessing(19); break;
		case  "st08_key":               StageTextProcessing(20); break;
		case  "st08_meetpie":           StageTextProcessing(21); break;
		case  "st09_cookie_katanuki":   StageTextProcessing(22); break;
		case  "st10_key":               StageTextProcessing(23); break;
		case  "st10_recipe":            StageTextProcessing(24); break;
		case  "st11_candystick_1":      StageTextProcessing(25); break;
		case  "st11_rope":              StageTextProcessing(26); break;
		case  "st11_candystick_2":      StageTextProcessing(27); break;
		case  "st11_broom":             StageTextProcessing(28); break;
		case  "st12_match":             StageTextProcessing(29); break;
		case  "st12_match_fire":        StageTextProcessing(30); break;
		case  "st12_sewing":            StageTextProcessing(32); break;
		case  "st12_match_1":           StageTextProcessing(33); break;
        case  "st13_spices_blue":       StageTextProcessing(34); break;
        case  "st13_spices_green":      StageTextProcessing(35); break;
        case  "st13_spices_red":        StageTextProcessing(36); break;
        case  "st13_sweet":             StageTextProcessing(37); break;
        case  "st14_button":            StageTextProcessing(38); break;
        case  "st14_red_shoes":         StageTextProcessing(39); break;
        case  "st14_doll":              StageTextProcessing(40); break;
        case  "st15_pan":               StageTextProcessing(41); break;
        case  "st15_schop":             StageTextProcessing(42); break;
        case  "st15_sketchbook":        StageTextProcessing(43); break;
		case  "st16_wood":              StageTextProcessing(45); break;
        case  "st16_wood_light":        StageTextProcessing(46); break;
        case  "st18_jewel_yellow":      StageTextProcessing(48); break;
        case  "st18_jewel_blue":        StageTextProcessing(49); break;
        case  "st18_jewel_green":       StageTextProcessing(50); break;
        case  "st18_jewel_red":         StageTextProcessing(51); break;
        case  "st19_knife":             StageTextProcessing(52); break;
        case  "st19_memo":              StageTextProcessing(53); break;
        case  "st20_memo":              StageTextProcessing(54); break;
        case  "st20_open_bottle":       StageTextProcessing(55); break;
        case  "st14_doll_2":       		StageTextProcessing(56); break;

		default:
			// An unknown key only logs, and the label keeps its previous text.
			Debug.Log ("NoSprite:" + Name);
			break;
		} 
	}


	private void StageTextProcessing(int num) {
		// The entry's Charactor value must contain "Mariko_" or "Luiko_" for a name plate to
		// appear; the text is set either way.
		CharaNameChange(ItemText.Data[num].Charactor);  
		TextLabel.text = ItemText.Data[num].Text; 
	}

	public void CollectionOn() {
		CollectionObj.SetActive(true);
		// The callback runs after the brightening finishes, and only then is Enable called on the
		// close button sprite.
		StartCoroutine(GoColor255(KobitoSprite, 1f,() =>{
            CollectionCloseBtnSprite.Enable();
		}));
	}
	public void CollectionOff() {
		CollectionObj.SetActive(false);
	}

	public IEnumerator GoColor255(tk2dSprite sprite, float sec, System.Action cb) {
		float aTime = 0f;
		// Each frame adds half its delta time, so sec = 1 takes about two seconds, stepping about
		// 0.0083 per frame at 60 fps; RGB rises from black while the alpha is kept.
		while (aTime < sec){
			aTime = aTime + Time.deltaTime/2f;
			sprite.color = new Color(aTime/sec, aTime/sec, aTime/sec, sprite.color.a);
			yield return 0;
		}

		// A null callback is allowed and just ends the coroutine.
		if(cb != null) {
			cb();
		}
		
		yield return 0;
	}
}
