/*
 * Runs a puzzle stage built around three tap counters: each button hides the next bar of its
 * meter, and the exit opens when the meters show a set pattern. GimmicAction receives tapped
 * object names. Using the card on the machinery reveals a hint object, and the hint and vendor
 * views are opened and closed through BM, paired with BackBtnAction. A clear sets clear_flg, after
 * which the closed door slides open as in the other stages, and KiraAction blinks the sparkle
 * sprites from start-up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManagerSt12 : MonoBehaviour
{
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	public CharacterManager CM;
	public GameObject ClearObj;
	public GameObject UpScreenCloseBtn;
	public GameObject BtnTap;
	public UILabel TextLabel;
	public TextList StageText;
	private int SerifuCnt;
	public GameObject Door_Open;
	public GameObject Door_Close;
	public GameObject Door_Left;
	public GameObject Door_Right;
	private bool clearop_flg = false;
	private bool VenderUnderUp_flg = false;
	private bool clear_flg = false;
	/// <summary>
	/// Card selection state, stepped by UseItem: none, raised, or raised and in use.
	/// </summary>
	private bool key_useflg;
	private bool key_upflg;
	public GameObject St12_Hint;
	/// <summary>
	/// True while the hint view is open, so the back button knows to close it.
	/// </summary>
	private bool Hint_flg = false;
	public tk2dSprite[] St12_Input;
	public tk2dSprite[] St12_Meter_01;
	public tk2dSprite[] St12_Meter_02;
	public tk2dSprite[] St12_Meter_03;
	public tk2dSprite[] kira;
	private bool ispause = false;
	/// <summary>
	/// Per-meter tap counts from 0 to 5, where each value is the number of hidden bars.
	/// </summary>
	private int[] meter_cnt = new int[3];

	// Use this for initialization
	void Start ()
	{
		StartCoroutine ("_Start");
	}

	private IEnumerator _Start ()
	{
		yield return new WaitForSeconds (1.0f);
		// Started once here; it then restarts itself, so the sparkle keeps blinking.
		StartCoroutine ("KiraAction");
		BM.TextUp ("TextUp");
		BtnTap.SetActive (true);
		
		SerifuChange ();
	}

	public void SerifuChange ()
	{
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
		if (SpriteName == "st12_card") {
			if (!key_useflg && !key_upflg) {
				key_upflg = true;
			} else if (!key_useflg && key_upflg) {
				key_useflg = true;
			} else if (key_useflg && key_upflg) {
				key_useflg = false;
				key_upflg = false;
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
		
		if (GimmicName == "Door_Close" && clear_flg && !clearop_flg) {
			AudioController.Play ("open_door");
			StartCoroutine ("StageClear", 30f);
			clearop_flg = true;
		}
		
		if (GimmicName == "Door_Open") {
			BM.StageClear ();
		}

		if (GimmicName == "St12_Hint") {
			Hint_flg = true;
			BM.BackBtnOnMouseDown ("Vendor_Bottom");
			BM.UpScreen ("St12_Hint");
		}

		if (GimmicName == "Machinery") {
			// Either card state counts as holding the card; using it consumes the card and shows
			// the hint object.
			if (key_useflg || key_upflg) {
				AudioController.Play ("st00_edy");
				IM.UseItemViewDisable ("st12_card");
				key_useflg = false;
				key_upflg = false;
				St12_Hint.SetActive (true);
			}
		}

		// "St12_Input_2" gives num 1, which drives the second meter; every press is then tested
		// for a clear.
		if (GimmicName.Contains ("St12_Input_")) {
			AudioController.Play ("btn_tenkey");
			int num = 0;
			int.TryParse (GimmicName.Replace ("St12_Input_", string.Empty), out num);
			InputCheck (num - 1);
			ClearCheck ();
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

		// Closing the hint returns to the vendor bottom view, just as the vendor-under branch
		// does.
		if (Hint_flg) {
			Hint_flg = false;
			BM.BackBtnOnMouseDown ("St12_Hint");
			BM.UpScreen ("Vendor_Bottom");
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

	//フェードアウト
	public IEnumerator GoAlpha0 (tk2dSprite sprite, float sec, System.Action cb)
	{
		float aTime = 0;
		while (aTime < sec) {
			// Half of deltaTime per frame means the fade lasts about 2 × sec seconds; cb runs
			// after alpha reaches 0.
			aTime += Time.deltaTime / 2;
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);
			yield return 0;
		}
		
		if (cb != null) {
			cb ();
		}
		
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
	
	private void InputCheck (int num)
	{
		// An index outside 0–2 (including -1 when the name does not parse) matches no branch and
		// changes nothing.
		if (num == 0) {
			// The first five taps hide bars 0 to 4 in order. The sixth tap shows all five again
			// and resets the count, so the counts cycle 0→1→…→5→0.
			if (meter_cnt [num] < 5) {
				St12_Meter_01 [meter_cnt [num]].renderer.enabled = false;
				meter_cnt [num] += 1;
			} else {
				for (int cnt = 0; cnt < 5; cnt++) {
					St12_Meter_01 [cnt].renderer.enabled = true;
				}
				meter_cnt [num] = 0;
			}
		} else if (num == 1) {
			if (meter_cnt [num] < 5) {
				St12_Meter_02 [meter_cnt [num]].renderer.enabled = false;
				meter_cnt [num] += 1;
			} else {
				for (int cnt = 0; cnt < 5; cnt++) {
					St12_Meter_02 [cnt].renderer.enabled = true;
				}
				meter_cnt [num] = 0;
			}

		} else if (num == 2) {
			if (meter_cnt [num] < 5) {
				St12_Meter_03 [meter_cnt [num]].renderer.enabled = false;
				meter_cnt [num] += 1;
			} else {
				for (int cnt = 0; cnt < 5; cnt++) {
					St12_Meter_03 [cnt].renderer.enabled = true;
				}
				meter_cnt [num] = 0;
			}
		}
	}

	private void ClearCheck ()
	{
		// The clear needs exact counts of 5, 1 and 4. Since every tap is checked, the match can
		// happen on whichever meter is tapped last.
		if (meter_cnt [0] == 5 && meter_cnt [1] == 1 && meter_cnt [2] == 4) {
			// Disabling every input button freezes the meters at the solved pattern.
			for (int cnt = 0; cnt < St12_Input.Length; cnt++) {
				St12_Input [cnt].collider.enabled = false;
			}
			AudioController.Play ("tenkey_clear");
			BM.BackBtnOnMouseDown ("St12_Input");
			clear_flg = true;

			Door_Close.renderer.enabled = false;
			Door_Open.SetActive (true);
		}
	}

	private IEnumerator KiraAction ()
	{
		for (int cnt = 0; cnt < 3; cnt++) {
			kira [cnt].renderer.enabled = true;
		}
		yield return new WaitForSeconds (0.5f);
		for (int cnt = 0; cnt < 3; cnt++) {
			kira [cnt].renderer.enabled = false;
		}
		yield return new WaitForSeconds (0.5f);

		// Stopping by name ends this run before a fresh one begins, which gives a 0.5 s on / 0.5 s
		// off loop.
		StopCoroutine ("KiraAction");
		StartCoroutine ("KiraAction");
	}

	private IEnumerator StageClear (float sec)
	{
		float dtime = 0;
		while (dtime < sec) {
			dtime += Time.deltaTime / 2;
			// Eases both door halves toward ±200, stopping and snapping to ±175 once the right
			// half passes 174.9, and then enables the open door's collider.
			float x = Mathf.Lerp (Door_Right.transform.localPosition.x, 200f, dtime / sec);
			float xx = Mathf.Lerp (Door_Left.transform.localPosition.x, -200f, dtime / sec);
			Door_Right.transform.localPosition = new Vector3 (x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
			Door_Left.transform.localPosition = new Vector3 (xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
			yield return new WaitForSeconds (0.01f);
			Debug.Log ("aha-n_" + x);
			if (x > 174.9f) {
				Door_Right.transform.localPosition = new Vector3 (175, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
				Door_Left.transform.localPosition = new Vector3 (-175, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
				Door_Open.collider.enabled = true;
				break;
			}
		}
	}
}
