/*
 * Runs one puzzle stage: it plays the opening dialogue, tracks a cloth item, a five-slot keypad
 * and a minigame prize, and opens the exit once the keypad code matches. Tapped objects arrive as
 * names in GimmicAction, which checks the name against each branch in turn. Wiping the cloud with
 * the cloth fades it out and then enables the crane game's collider. A correct code sets
 * clear_flg, so tapping the closed door slides its halves apart and enables the open door, whose
 * tap ends the stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManagerSt11 : MonoBehaviour
{

	/// <summary>
	/// Digit indexes entered on the keypad, one per display slot. Whether a slot is filled is
	/// judged by its Tk_Num renderer being enabled, not by this value.
	/// </summary>
	public int[] tk_num = new int[5];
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
	/// Index of the next dialogue entry that SerifuChange shows.
	/// </summary>
	private int SerifuCnt;
	public GameObject Door_Open;
	public GameObject Door_Close;
	public GameObject Door_Left;
	public GameObject Door_Right;
	/// <summary>
	/// Set once the door animation starts, so repeated taps on the closed door do not start it
	/// again.
	/// </summary>
	private bool clearop_flg = false;
	private bool VenderUnderUp_flg = false;
	private bool clear_flg = false;
	/// <summary>
	/// Together with cloth_upflg, this encodes the cloth selection: none, raised, or raised and in
	/// use (see UseItem).
	/// </summary>
	private bool cloth_useflg;
	private bool cloth_upflg;
	public tk2dSprite[] Tk_Num;
	public tk2dSprite[] Tk_Input;
	public tk2dSprite[] Tk_InputNum;
	public tk2dSprite St11_Cloud;
	public GameObject CraneGame;
	public tk2dSprite Mouth_Top;
	public tk2dSprite Item1;
	private bool st11_getflg = false;
	private bool ispause = false;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine ("_Start");
	}

	void Update ()
	{
		// Once the prize has been handled, polling stops for good.
		if (st11_getflg)
			return;
		
		// Polls the minigame's prize name every frame; when it reads "st11_open", the mouth sprite
		// is swapped and Item1 is shown, one time only.
		if (MiM.CD.get_prize_name == "st11_open") {
			Mouth_Top.SetSprite ("up02_top_02");
			Item1.SetActive (true);
			st11_getflg = true;
		}
	}

	private IEnumerator _Start ()
	{
		yield return new WaitForSeconds (1.0f);
		BM.TextUp ("TextUp");
		BtnTap.SetActive (true);
		
		SerifuChange ();
	}

	public void SerifuChange ()
	{
		// Looks one entry ahead: the dialogue list must end with an entry whose Charactor is
		// "End". On the last real line the tap button is hidden and the close button is shown
		// instead.
		if (StageText.Data [SerifuCnt + 1].Charactor == "End") {
			StageTextProcessing (SerifuCnt);
			BtnTap.SetActive (false);
			UpScreenCloseBtn.SetActive (true);
		} else {
			StageTextProcessing (SerifuCnt);
		}
		SerifuCnt++;
	}

	private void UseItem (string SpriteName)
	{
		if (SpriteName == "st11_cloth") {
			// Each use of the cloth steps none → raised → raised and used → none. The state "used
			// but not raised" is never produced here.
			if (!cloth_useflg && !cloth_upflg) {
				cloth_upflg = true;
			} else if (!cloth_useflg && cloth_upflg) {
				cloth_useflg = true;
			} else if (cloth_useflg && cloth_upflg) {
				cloth_useflg = false;
				cloth_upflg = false;
			}
		}
	}

	public void ItemUseFlgOff (string SpriteName)
	{
	}

	private void GimmicAction (string GimmicName)
	{
		if (GimmicName == "Vendor_Under") {
			BM.BackBtnOnMouseDown ("Vendor_Bottom");
			BM.UpScreen ("Vendor_Under");
			VenderUnderUp_flg = true;
		}

		// The door only reacts after the code is solved, and only once.
		if (GimmicName == "Door_Close" && clear_flg && !clearop_flg) {
			AudioController.Play ("open_door");
			StartCoroutine ("StageClear", 30f);
			clearop_flg = true;
		}

		if (GimmicName == "Door_Open") {
			BM.StageClear ();
		}

		if (GimmicName == "St11_Cloud") {
			// Either cloth state counts as holding the cloth; the item is used up and the cloud
			// fades out.
			if (cloth_useflg || cloth_upflg) {
				AudioController.Play ("st11_glass");
				IM.UseItemViewDisable ("st11_cloth");
				cloth_useflg = false;
				cloth_upflg = false;
				StartCoroutine (GoAlpha0 (St11_Cloud, 1f));
			}
		}

		// "Tk_InputClear" and "Tk_InputOK" do not match this test, because they have no underscore
		// after "Input".
		if (GimmicName.Contains ("Tk_Input_")) {
			int num = 0;
			int.TryParse (GimmicName.Replace ("Tk_Input_", string.Empty), out num);
			// Buttons are numbered from 1 and the stored index from 0: "Tk_Input_4" passes 3.
			InputChange (num - 1);
			AudioController.Play ("btn_tenkey");
		}
		
		if (GimmicName == "Tk_InputClear") {
			InputClear ();
			AudioController.Play ("btn_tenkey");
		}

		if (GimmicName == "Tk_InputOK") {
			InputCheck ();
		}
	}

	public void TapBtnAction ()
	{
	}

	public void BackBtnAction ()
	{
		if (VenderUnderUp_flg) {
			BM.BackBtnOnMouseDown ("Vendor_Under");
			BM.UpScreen ("Vendor_Bottom");
			VenderUnderUp_flg = false;
		}
	}

	private void UpScreenSerifu (string Name)
	{
	}

	private void StageTextProcessing (int num)
	{
		CM.CharaUpOn (StageText.Data [num].Charactor);
		CM.CharaNameChange (StageText.Data [num].Charactor);
		CM.CharacterFaceChange (StageText.Data [num].Charactor);
		// Stage text stores line breaks as "¥n"; these are turned into real newlines for the
		// label.
		TextLabel.text = StageText.Data [num].Text.Replace ("¥n", "\n");
	}

	public void RedirectedOnTriggerEnter (Collider collider)
	{
	}

	public void RedirectedOnCollisionEnter (Collision collision)
	{
	}

	private void OnApplicationPause (bool pauseStatus)
	{
		// The ispause flag pairs each pause with one resume, so an ad is requested once per return
		// to the app.
		if (pauseStatus) {
			if (!ispause) {
				ispause = true;
			}
		} else {
			if (ispause) {
				ispause = false;
				if (Singleton<AdManager>.Instance != null) {
					Singleton<AdManager>.Instance.GoodAdShow ();
				}
			}
		}
	}

	public IEnumerator GoAlpha0 (tk2dSprite sprite, float sec)
	{
		float aTime = 0;
		while (aTime < sec) {
			// Time advances at half speed, so the fade takes twice sec in real time: sec = 1 fades
			// over about 2 seconds.
			aTime += Time.deltaTime / 2;
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);
			yield return 0;
		}
		// After the cloud is gone, the crane game becomes tappable and the cloud stops catching
		// taps.
		CraneGame.collider.enabled = true;
		St11_Cloud.collider.enabled = false;
		yield return 0;
	}

	public IEnumerator GoAlpha255 (tk2dSprite sprite, float sec, System.Action cb)
	{		
		float aTime = 0;
		while (aTime < sec) {
			aTime += Time.deltaTime / 2;
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);
			yield return 0;
		}

		if (cb != null) {
			cb ();
		}

		yield return 0;
	}
	
	private void InputChange (int num)
	{
		string spriteName = null;
		// Fills the first slot whose renderer is hidden, copying the sprite of the pressed digit.
		// Once all five are shown, further presses are ignored until InputClear.
		if (!Tk_Num [0].renderer.enabled) {
			spriteName = Tk_InputNum [num].GetCurrentSpriteDef ().name;
			Tk_Num [0].renderer.enabled = true;
			Tk_Num [0].SetSprite (spriteName);
			tk_num [0] = num;
		} else if (!Tk_Num [1].renderer.enabled) {
			spriteName = Tk_InputNum [num].GetCurrentSpriteDef ().name;
			Tk_Num [1].renderer.enabled = true;
			Tk_Num [1].SetSprite (spriteName);
			tk_num [1] = num;
		} else if (!Tk_Num [2].renderer.enabled) {
			spriteName = Tk_InputNum [num].GetCurrentSpriteDef ().name;
			Tk_Num [2].renderer.enabled = true;
			Tk_Num [2].SetSprite (spriteName);
			tk_num [2] = num;
		} else if (!Tk_Num [3].renderer.enabled) {
			spriteName = Tk_InputNum [num].GetCurrentSpriteDef ().name;
			Tk_Num [3].renderer.enabled = true;
			Tk_Num [3].SetSprite (spriteName);
			tk_num [3] = num;
		} else if (!Tk_Num [4].renderer.enabled) {
			spriteName = Tk_InputNum [num].GetCurrentSpriteDef ().name;
			Tk_Num [4].renderer.enabled = true;
			Tk_Num [4].SetSprite (spriteName);
			tk_num [4] = num;
		}
	}
	
	private void InputCheck ()
	{
		// Requires the fifth slot to be visible, so that a short entry with default zeros cannot
		// pass.
		if (tk_num [0] == 3 && tk_num [1] == 5 && tk_num [2] == 7 && tk_num [3] == 2 && tk_num [4] == 0 && Tk_Num [4].renderer.enabled) {
			// Assumes Tk_Input holds at least 12 buttons; all are disabled so the solved pad takes
			// no more input.
			for (int cnt = 0; cnt < 12; cnt++) {
				Tk_Input [cnt].collider.enabled = false;
			}

			AudioController.Play ("tenkey_clear");
			clear_flg = true;
			Door_Close.renderer.enabled = false;
			Door_Open.SetActive (true);
			BM.BackBtnOnMouseDown ("St11_Change");
		} else {
			AudioController.Play ("tenkey_miss");
		}
	}
	
	private void InputClear ()
	{
		// Hiding each renderer is what marks the slot empty again for InputChange.
		for (int cnt = 0; cnt < 5; cnt++) {
			tk_num [cnt] = 0;
			Tk_Num [cnt].renderer.enabled = false;
		}
	}

	private IEnumerator StageClear (float sec)
	{
		float dtime = 0;
		while (dtime < sec) {
			dtime += Time.deltaTime / 2;
			// Each step lerps the current position toward ±200 by the fraction dtime/sec, so the
			// doors ease out and slow down as they near the target.
			float x = Mathf.Lerp (Door_Right.transform.localPosition.x, 200f, dtime / sec);
			float xx = Mathf.Lerp (Door_Left.transform.localPosition.x, -200f, dtime / sec);
			Door_Right.transform.localPosition = new Vector3 (x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
			Door_Left.transform.localPosition = new Vector3 (xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
			yield return new WaitForSeconds (0.01f);
			Debug.Log ("aha-n_" + x);
			// The loop stops once the right door passes 174.9, snaps both halves to ±175, and
			// makes the open door tappable.
			if (x > 174.9f) {
				Door_Right.transform.localPosition = new Vector3 (175, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
				Door_Left.transform.localPosition = new Vector3 (-175, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
				Door_Open.collider.enabled = true;
				break;
			}
		}
	}
}
