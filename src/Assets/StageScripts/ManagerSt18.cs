/*
 * Runs one puzzle stage. After a one-second delay it opens the dialogue panel and steps through
 * StageText lines, then handles gimmick taps, a held key and a five-digit keypad. A correct keypad
 * entry reveals the gum and switches to its close-up, where Update reads the accelerometer;
 * tilting past the threshold swaps the gum objects and reveals Item1. Holding the key opens the
 * closed door and starts StageClear sliding the door halves apart, after which tapping the open
 * door ends the stage through BM. A flag for each close-up screen tells BackBtnAction where to
 * return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManagerSt18 : MonoBehaviour
{
	// ここからは基本的に変更しないもの。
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
	/// Index of the next dialogue entry that SerifuChange shows.
	/// </summary>
	private int SerifuCnt;

	public GameObject Door_Open;
	public GameObject Door_Close;
	public GameObject Door_Left;
	public GameObject Door_Right;

	private bool clearop_flg;
	private bool VenderUnderUp_flg;
	private bool clear_flg = false;

	/// <summary>
	/// Key flag pair cycled by UseItem; either flag being set counts as holding the key.
	/// </summary>
	private bool key_useflg;
	private bool key_upflg;
	private bool st18_upflg;
	/// <summary>
	/// True while the gum close-up is shown; Update reads the tilt only then.
	/// </summary>
	private bool gum_upflg;
	private bool tenkey_upflg;

	public tk2dSprite[] Tk_Num;
	public tk2dSprite[] Tk_Input;
	public tk2dSprite[] Tk_InputNum;
	public tk2dSprite St18_Gum;
	public GameObject St18_Gum2;
	public GameObject St18_Gum02;
	public GameObject Item1;

	public float katamuki_x;

	bool ispause;
	/// <summary>
	/// Entered keypad values, each a button number minus one; a slot not filled since the last
	/// clear keeps its old value (0 at first).
	/// </summary>
	public int[] tk_num = new int[5];
	// ここまでは基本的に変更しないもの。


	void Start()
	{
		StartCoroutine("_Start");
	}
	void Update()
	{
		if (gum_upflg)
		{
			katamuki_x = Input.acceleration.x;
			// Above 0.6 on the x axis the gum swap runs; while gum_upflg stays set it repeats
			// every frame until the Item1 tap or the back button clears the flag.
			if (katamuki_x > 0.6f)
			{
				UpScreenCloseBtn.SetActive(false);
				St18_Gum2.SetActive(false);
				St18_Gum02.SetActive(true);
				Item1.SetActive(true);
				St18_Gum.renderer.enabled = false;
				St18_Gum.collider.enabled = false;
			}
		}
		else
		{
			return;
		}
	}

	IEnumerator _Start()
	{
		// After the delay it opens the text panel and shows the first line straight away.
		yield return new WaitForSeconds(1);
		BM.TextUp("TextUp");
		BtnTap.SetActive(true);
		SerifuChange();
	}







	// ここからは基本的に変更しないもの。
	public void SerifuChange()
	{
		// Looks one entry ahead: if the next entry is "End", the current line is the last, so the
		// tap button is hidden and the close button shown.
		if (StageText.Data[SerifuCnt + 1].Charactor == "End")
		{
			StageTextProcessing(SerifuCnt);
			BtnTap.SetActive(false);
			UpScreenCloseBtn.SetActive(true);
		}
		else
		{
			StageTextProcessing(SerifuCnt);
		}
		SerifuCnt += 1;
	}

	// アイテム使用時
	// 実質保持時
	private void UseItem(string SpriteName)
	{
		if (SpriteName == "st00_key")
		{
			// Each selection moves the key's pair one step: none set, then up set, then both set,
			// then both cleared.
			if (!key_useflg && !key_upflg)
			{
				key_upflg = true;
			}
			else if (!key_useflg && key_upflg)
			{
				key_useflg = true;
			}
			else if (key_useflg && key_upflg)
			{
				key_useflg = false;
				key_upflg = false;
			}
		}
	}
	public void ItemUseFlgOff(string SpriteName)
	{
	}

	// ギミック操作時
	private void GimmicAction(string GimmicName)
	{
		if (GimmicName == "Vendor_Under")
		{
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("Vendor_Under");
			VenderUnderUp_flg = true;
		}
		if (GimmicName == "Door_Close")
		{
			// The door opens only while either key flag is set; both are cleared and the key's
			// view is disabled as it is used.
			if (key_useflg || key_upflg)
			{
				AudioController.Play("use_key");
				AudioController.Play("open_door");
				IM.UseItemViewDisable("st00_key");
				key_useflg = false;
				key_upflg = false;
				Door_Close.SetActive(false);
				Door_Open.SetActive(true);
				// StageClear is started by name with 30 as its sec argument.
				StartCoroutine("StageClear", 30f);
			}
		}

		if (GimmicName == "Door_Open")
		{
			BM.StageClear();
		}

		if (GimmicName == "St18_Hint")
		{
			BM.BackBtnOnMouseDown("RaceChair");
			BM.UpScreen("St18_Hint");
			st18_upflg = true;
		}
		if (GimmicName.Contains("Tk_Input_"))
		{
			AudioController.Play("btn_tenkey");
			int tmp;
			// "Tk_Input_7" parses to 7, so InputChange gets 6.
			int.TryParse(GimmicName.Replace("Tk_Input_", string.Empty), out tmp);
			InputChange(tmp - 1);
		}
		if (GimmicName == "Tk_InputClear")
		{
			AudioController.Play("btn_tenkey");
			InputClear();
		}
		if (GimmicName == "Tk_InputOK")
		{
			InputCheck();
		}
		if (GimmicName == "St18_Change")
		{
			BM.BackBtnOnMouseDown("CapMachine_Blue");
			BM.UpScreen("St18_Change");
			tenkey_upflg = true;
		}
		if (GimmicName == "St18_Gum")
		{
			BM.BackBtnOnMouseDown("CapMachine_Blue");
			BM.UpScreen("St18_Gum");
			gum_upflg = true;
		}
		if (GimmicName == "Item1")
		{
			BM.BackBtnOnMouseDown("St18_Gum");
			gum_upflg = false;
		}
	}

	// タップボタン押下時
	public void TapBtnAction()
	{

	}

	// 戻るボタン押下時
	public void BackBtnAction()
	{
		// Each flag is checked in turn; the gum and keypad screens both return to CapMachine_Blue.
		if (VenderUnderUp_flg)
		{
			BM.BackBtnOnMouseDown("Vendor_Under");
			BM.UpScreen("Vendor_Bottom");
			VenderUnderUp_flg = false;
		}

		if (st18_upflg)
		{
			BM.BackBtnOnMouseDown("St18_Hint");
			BM.UpScreen("RaceChair");
			st18_upflg = false;
		}

		if(gum_upflg)
		{
			BM.BackBtnOnMouseDown("St18_Gum");
			BM.UpScreen("CapMachine_Blue");
			gum_upflg = false;
		}

		if (tenkey_upflg)
		{
			BM.BackBtnOnMouseDown("St18_Change");
			BM.UpScreen("CapMachine_Blue");
			tenkey_upflg = false;
		}
	}

	// 会話シーンのONローカル処理
	private void UpScreenSerifu(string Name)
	{

	}

	// セリフ変更時の共通動作たち
	private void StageTextProcessing(int num)
	{
		CM.CharaUpOn(StageText.Data[num].Charactor);
		CM.CharaNameChange(StageText.Data[num].Charactor);
		CM.CharacterFaceChange(StageText.Data[num].Charactor);
		TextLabel.text = StageText.Data[num].Text.Replace("¥n", "\n");
	}

	// コライダの値を子にも反映させる処理
	public void RedirectedOnTriggerEnter(Collider collider)
	{
	}
	public void RedirectedOnCollisionEnter(Collision collision)
	{

	}

	/// <summary>
	/// Records a pause; on the first resume after one, it calls GoodAdShow when an AdManager
	/// instance exists.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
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
	/// aTime grows by half of each frame's time, so the fade from alpha 1 lasts about twice sec; cb
	/// runs afterwards.
	/// </summary>
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb)
	{
		float aTime = 0;
		while (aTime < sec)
		{
			aTime += Time.deltaTime / 2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);
			yield return 0;
		}
		if (cb != null) cb();
		yield return 0;
	}


	/// <summary>
	/// Same timing as GoAlpha0, with alpha rising as aTime/sec.
	/// </summary>
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb)
	{
		float aTime = 0;
		while (aTime < sec)
		{
			aTime += Time.deltaTime / 2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);
			yield return 0;
		}
		if (cb != null) cb();
		yield return 0;
	}

	void InputChange(int num)
	{
		string spname;

		// Fills the first hidden slot with the pressed button's sprite and value; with all five
		// shown, presses are ignored.
		if (!Tk_Num[0].renderer.enabled)
		{
			spname = Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[0].renderer.enabled = true;
			Tk_Num[0].SetSprite(spname);
			tk_num[0] = num;
		}
		else if (!Tk_Num[1].renderer.enabled)
		{
			spname = Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[1].renderer.enabled = true;
			Tk_Num[1].SetSprite(spname);
			tk_num[1] = num;
		}
		else if (!Tk_Num[2].renderer.enabled)
		{
			spname = Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[2].renderer.enabled = true;
			Tk_Num[2].SetSprite(spname);
			tk_num[2] = num;
		}
		else if (!Tk_Num[3].renderer.enabled)
		{
			spname = Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[3].renderer.enabled = true;
			Tk_Num[3].SetSprite(spname);
			tk_num[3] = num;
		}
		else if (!Tk_Num[4].renderer.enabled)
		{
			spname = Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[4].renderer.enabled = true;
			Tk_Num[4].SetSprite(spname);
			tk_num[4] = num;
		}
	}


	void InputCheck()
	{
		// Requiring the fifth slot to be shown means all five digits were entered: after a clear,
		// slots not filled since keep 0 and could match the trailing zeros.
		if (tk_num[0] == 6 && tk_num[1] == 9 && tk_num[2] == 2
			&& tk_num[3] == 0 && tk_num[4] == 0 && Tk_Num[4].renderer.enabled)
		{
			// Disables all twelve keypad buttons once the code is right.
			for (int i = 0; i < 12; i++)
			{
				Tk_Input[i].collider.enabled = false;
			}

			St18_Gum.renderer.enabled = true;
			St18_Gum.collider.enabled = true;
			// Moves from the keypad to the gum close-up and swaps the flags, so Back now returns
			// from the gum screen.
			BM.BackBtnOnMouseDown("St18_Change");
			BM.UpScreen("St18_Gum");
			gum_upflg = true;
			tenkey_upflg = false;
			AudioController.Play("tenkey_clear");
		}
		else
		{
			AudioController.Play("tenkey_miss");
		}
	}

	void InputClear()
	{
		// Resets every slot to 0 and hides it, so entry restarts at slot 0.
		for (int i = 0; i < 5; i++)
		{
			tk_num[i] = 0;
			Tk_Num[i].renderer.enabled = false;
		}
	}

	private IEnumerator StageClear(float sec)
	{
		float dtime = 0f;
		while (dtime < sec)
		{
			dtime += Time.deltaTime / 2;
			// Lerps each door half from its current x toward ±200 by dtime/sec; dtime grows by
			// half a frame's time per step.
			var x = Mathf.Lerp(Door_Right.transform.localPosition.x, 200, dtime / sec);
			var xx = Mathf.Lerp(Door_Left.transform.localPosition.x, -200, dtime / sec);
			Door_Right.transform.localPosition = new Vector3(x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
			Door_Left.transform.localPosition = new Vector3(xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
			yield return new WaitForSeconds(0.01f);
			Debug.Log("aha-n_" + x);
			// Past 174.9 both halves snap to ±175 and the open door's collider is enabled so it
			// can be tapped to clear the stage.
			if (x > 174.9f)
			{
				Door_Right.transform.localPosition = new Vector3(175, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
				Door_Left.transform.localPosition = new Vector3(-175, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
				Door_Open.collider.enabled = true;
				break;
			}
		}
	}
}
