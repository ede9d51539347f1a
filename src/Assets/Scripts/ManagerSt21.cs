/*
 * Runs one escape stage. It restores a collected coin at start, loops a sparkle, and handles item
 * selection and placement, zoomed up screens, a nine-button toggle panel and a sliding door exit.
 * Taps arrive as names at GimmicAction, which checks them against fixed strings. Item selections
 * arrive at UseItem, which moves per-item flags through a three-step cycle that the gimmicks read.
 * Solving the panel sets clear_flg and shows Door_Open; Door_Close then slides the doors once, and
 * only after the slide enables Door_Open's collider can its tap call BM.StageClear.
 */
using UnityEngine;
using System.Collections;
using System;

public class ManagerSt21 : MonoBehaviour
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
	/// <summary>
	/// Index of the next TextList entry to show; SerifuChange reads it and then advances it.
	/// </summary>
	private int SerifuCnt;

	public GameObject Door_Open;
	public GameObject Door_Close;
	public GameObject Door_Left;
	public GameObject Door_Right;

	// アップ画面の状態
	private bool clearop_flg;
	/// <summary>
	/// Each *_upflg below records which up screen is open, so BackBtnAction knows which screen to
	/// return to.
	/// </summary>
	private bool VenderUnderUp_flg;
	/// <summary>
	/// Set once the panel is solved; clearop_flg then keeps the door slide from starting twice.
	/// </summary>
	private bool clear_flg;

	private bool rabbit_upflg;
	private bool cola_top_upflg;
	private bool cola_bottom_upflg;

	// テンキー
	public tk2dSprite[] Input_sprt;
	
	public tk2dSprite collection_prize;

	public GameObject St21_Pu;
	public GameObject St21_Ra;
	public GameObject St21_Su;
	
	public tk2dSprite St21_PuPu;
	public tk2dSprite St21_RaRa;
	public tk2dSprite St21_SuSu;
	public tk2dSprite St21_Cola;
	
	public tk2dSprite St21_Kira;
	
	/// <summary>
	/// cola_* and rab_* are the selection states that UseItem moves through and that the St21_Pu,
	/// St21_Ra and St21_Su taps consume.
	/// </summary>
	private bool cola_useflg;
	private bool cola_upflg;
	
	private bool rab_useflg;
	private bool rab_upflg;


	void Start()
	{
		StartCoroutine("_Start");
		
		StartCoroutine("kiraAction");
	}

	IEnumerator _Start()
	{	
		// A stored "get" means the coin was already collected, so it is shown red at full scale;
		// the default "non" leaves the sprite as set up in the scene.
		if(PlayerPrefs.GetString("collection_7", "non") == "get")
		{
			collection_prize.SetSprite("tool_coin_red");
			collection_prize.color = new Color(1, 0, 0, 1);
			collection_prize.transform.localScale = new Vector3(1, 1, 1);
		}
		yield return new WaitForSeconds(1f);
	}

	public void SerifuChange()
	{
		// Looks one entry ahead, so Data must always hold an entry after the current one. With [A,
		// B, End], the first call shows A; the second shows B, sees End next, hides the tap button
		// and shows the close button.
		if(StageText.Data[SerifuCnt + 1].Charactor == "End")
		{
			StageTextProcessing(SerifuCnt);
			BtnTap.SetActive(false);
			UpScreenCloseBtn.SetActive(true);
		}
		else
		{
			StageTextProcessing(SerifuCnt);
		}
		SerifuCnt++;
	}

	// アイテム使用時の処理
	void UseItem(string SpriteName)
	{
		// 使用済み ca使用状態
		// 未使用 ca拡大状態
		
		
		if(SpriteName == "st20_drink")
		{
			// 使用済みの場合
			if(!cola_useflg && !cola_upflg)
			{
				cola_upflg = true;
			}
			// 使用済みだが拡大状態又は使用中の場合
			else if(!cola_useflg && cola_upflg)
			{
				cola_useflg = true;
			}
			// 使用中の場合
			else if(cola_useflg && cola_upflg)
			{
				cola_useflg = false;
				cola_upflg = false;
			}
		}
		
		if(SpriteName == "st17_rabbit")
		{
			// 使用済みの場合
			if(!rab_useflg && !rab_upflg)
			{
				rab_upflg = true;
			}
			// 使用済みだが拡大状態又は使用中の場合
			else if(!rab_useflg && rab_upflg)
			{
				rab_useflg = true;
			}
			// 使用中の場合
			else if(rab_useflg && rab_upflg)
			{
				rab_useflg = false;
				rab_upflg = false;
			}
		}
	}
	
	/// <summary>
	/// Clears both flags for the named item, which returns its UseItem cycle to the start.
	/// </summary>
	public void ItemUseFlgOff( string SpriteName)
	{
		if(SpriteName == "st20_drink")
		{
			cola_useflg = false;
			cola_upflg = false;
		}
		
		if(SpriteName == "st17_rabbit")
		{
			rab_useflg = false;
			rab_upflg = false;
		}
	}

	void GimmicAction(string GimmicName)
	{
		if(GimmicName == "Vendor_Under")
		{
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("Vendor_Under");
			VenderUnderUp_flg = true;
		}
		
		if(GimmicName == "Door_Close")
		{
			// The door reacts only after the panel is solved, and clearop_flg lets the slide and
			// its sound start only once.
			if(clear_flg == true)
			{
				if(clearop_flg == true){}
				else
				{
					AudioController.Play("open_door");
					StartCoroutine("StageClear", 30f);
					clearop_flg = true;
				}
			}
		}
		
		if(GimmicName == "Door_Open")
		{

			// Door_Open's collider is enabled only at the end of StageClear, so this tap can only
			// land after the doors finish sliding.
			BM.StageClear();
		}

		if(GimmicName == "St21_Cola")
		{
			IM.ItemGet(2);
			St21_Cola.renderer.enabled = false;
			St21_Cola.collider.enabled = false;
		}

		if(GimmicName == "Rabbit_Up")
		{
			BM.BackBtnOnMouseDown("st17_rabbit");
			BM.UpScreen("Rabbit_Up");
			rabbit_upflg = true;
		}

		if(GimmicName == "Cola_Top")
		{
			BM.BackBtnOnMouseDown("st20_drink");
			BM.UpScreen("Cola_Top");
			cola_top_upflg = true;
		}
		else if(GimmicName == "Cola_Bottom")
		{
			BM.BackBtnOnMouseDown("st20_drink");
			BM.UpScreen("Cola_Bottom");
			cola_bottom_upflg = true;
		}

		// ボタン押す
		if(GimmicName.Contains("Input_"))
		{
			AudioController.Play("btn_tenkey");
			int GimmicNameNum = 0;
			Int32.TryParse(GimmicName.Replace("Input_", string.Empty), out GimmicNameNum);
			InputChange(GimmicNameNum - 1);
			InputCheck();
		}

		if(GimmicName == "St21_Pu")
		{
			// Either the up or the use state of the drink counts as holding it. Placing it clears
			// both flags, turns off St21_Pu's collider and shows St21_PuPu; tapping St21_PuPu
			// undoes this and gives the item back.
			if(cola_useflg == true || cola_upflg == true)
			{
				IM.UseItemViewDisable("st20_drink");
				cola_useflg = false;
				cola_upflg = false;
				St21_Pu.collider.enabled = false;
				St21_PuPu.renderer.enabled = true;
				St21_PuPu.collider.enabled = true;
			}
		}
		else if(GimmicName == "St21_PuPu")
		{
			St21_Pu.collider.enabled = true;
			St21_PuPu.renderer.enabled = false;
			St21_PuPu.collider.enabled = false;
			IM.ItemGet(2);
		}
		
		if(GimmicName == "St21_Ra")
		{
			if(rab_useflg == true || rab_upflg == true)
			{
				IM.UseItemViewDisable("st17_rabbit");
				rab_useflg = false;
				rab_upflg = false;
				St21_Ra.collider.enabled = false;
				St21_RaRa.renderer.enabled = true;
				St21_RaRa.collider.enabled = true;
			}
		}
		else if(GimmicName == "St21_RaRa")
		{
			St21_Ra.collider.enabled = true;
			St21_RaRa.renderer.enabled = false;
			St21_RaRa.collider.enabled = false;
			IM.ItemGet(3);
		}

		if(GimmicName == "St21_Su")
		{
			// St21_Su uses the same rabbit flags as St21_Ra, so one selection is consumed by
			// whichever of the two is tapped first.
			if(rab_useflg == true || rab_upflg == true)
			{
				IM.UseItemViewDisable("st17_rabbit");
				rab_useflg = false;
				rab_upflg = false;
				St21_Su.collider.enabled = false;
				St21_SuSu.renderer.enabled = true;
				St21_SuSu.collider.enabled = true;
			}
		}
		else if(GimmicName == "St21_SuSu")
		{
			St21_Su.collider.enabled = true;
			St21_SuSu.renderer.enabled = false;
			St21_SuSu.collider.enabled = false;
			IM.ItemGet(3);
		}



		/*当たり*/
		if(GimmicName == "Item1")
		{
			// Stops the looping sparkle by name and hides it, so it does not restart.
			StopCoroutine("kiraAction");
			St21_Kira.renderer.enabled = false;
		}
	}

	public void TapBtnAction()
	{
	}

	public void BackBtnAction()
	{
		// Each open up screen is mapped back to the screen it was opened from, mirroring the calls
		// made in GimmicAction.
		if(VenderUnderUp_flg == true)
		{
			BM.BackBtnOnMouseDown("Vendor_Under");
			BM.UpScreen("Vendor_Bottom");
			VenderUnderUp_flg = false;
		}
		
		if(rabbit_upflg == true)
		{
			BM.BackBtnOnMouseDown("Rabbit_Up");
			BM.UpScreen("st17_rabbit");
			rabbit_upflg = false;
		}

		if(cola_top_upflg == true)
		{
			BM.BackBtnOnMouseDown("Cola_Top");
			BM.UpScreen("st20_drink");
			cola_top_upflg = false;
		}
		else if(cola_bottom_upflg == true)
		{
			BM.BackBtnOnMouseDown("Cola_Bottom");
			BM.UpScreen("st20_drink");
			cola_bottom_upflg = false;
		}
	}
	
	void UpScreenSerifu(string Name)
	{
	}

	void StageTextProcessing(int num)
	{
		CM.CharaUpOn(StageText.Data[num].Charactor);
		CM.CharaNameChange(StageText.Data[num].Charactor);
		CM.CharacterFaceChange(StageText.Data[num].Charactor);
		// Turns the literal "¥n" sequence in the text data into real line breaks.
		TextLabel.text = StageText.Data[num].Text.Replace("¥n", "\n");
	}

	public void RedirectedOnTriggerEnter (Collider collider ) {}
	public void RedirectedOnCollisionEnter (Collision collision ) {}
	
	// Unityのホームが押された場合のイベントを検知する
	private bool ispause = false;
	/// <summary>
	/// The flag ensures that an ad is shown only when a pause is followed by a resume, not on a
	/// resume that had no pause before it.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		// pushHomeButton,画面スリープなどが発生した時
		if(pauseStatus == true)
		{
			if(ispause == false)
			{
				ispause = true;
			}
		}
		else
		{
			if(ispause == true)
			{
				ispause = false;
				if(Singleton<AdManager>.Instance != null)
				{
					Singleton<AdManager>.Instance.GoodAdShow();
				}
			}
		}
	}
	
	//透明度を55から0にするコルーチン
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, Action cb)
	{
		//ここから、フェードアウトの動き
		float aTime = 0.0f;
		while(aTime < sec)
		{
			// Halving deltaTime makes the fade last about twice sec in real time; with sec = 1 the
			// alpha reaches 0 after about 2 seconds. The last step can push alpha slightly below 0
			// before the loop ends.
			aTime += (Time.deltaTime/2);
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);//色変
			yield return 0;
		}
		
		// The callback runs once, after the fade, and only if one was passed.
		if(cb!=null) cb();
		yield return 0;
	}
	
	//透明度を0から55にするコルーチン
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, Action cb)
	{
		//ここから、フェードインの動き
		float aTime = 0.0f;
		while(aTime < sec)
		{
			// This is the mirror of GoAlpha0: alpha rises from 0 toward 1 over about twice sec,
			// and the callback fires after the loop.
			aTime += (Time.deltaTime/2);
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);//色変
			yield return 0;
		}
		
		if(cb!=null) cb();
		yield return 0;
	}

	/// <summary>
	/// One on/off state for each of the nine panel buttons, indexed from 0; pressed buttons are
	/// shown grey.
	/// </summary>
	private bool[] input_toggle = new bool[9];

	void InputChange(int num)
	{
		if(input_toggle[num] == false)
		{
			input_toggle[num] = true;
			Input_sprt[num].color = new Color(180/255f, 180/255f, 180/255f, 1);
		}
		else
		{
			input_toggle[num] = false;
			Input_sprt[num].color = new Color(1, 1, 1, 1);
		}
	}

	void InputCheck()
	{
		// Solved when only indices 1, 3, 4, 5 and 7 are on, meaning buttons Input_2, Input_4,
		// Input_5, Input_6 and Input_8, with every other button off. Order does not matter, only
		// the final on/off pattern.
		if(input_toggle[0] == false && input_toggle[1] == true && input_toggle[2] == false &&
		   input_toggle[3] == true  && input_toggle[4] == true  && input_toggle[5] == true &&
		   input_toggle[6] == false && input_toggle[7] == true  && input_toggle[8] == false)
		{
			// Turning off every button collider freezes the solved pattern so no further press can
			// undo it.
			for(int i = 0; i< Input_sprt.Length; i++)
			{
				Input_sprt[i].collider.enabled = false;
			}
			AudioController.Play("tenkey_clear");
			clear_flg = true;
			Door_Close.renderer.enabled = false;
			Door_Open.SetActive(true);
			BM.BackBtnOnMouseDown("St21_Change");
		}

	}

	IEnumerator StageClear(float sec)
	{
		float dtime = 0;
		while(dtime < sec)
		{
			// Each step lerps from the door's current x toward ±200 by dtime/sec, so the doors
			// ease out quickly at first. With x = 0 and dtime/sec = 0.01, the right door moves to
			// 2.
			dtime += Time.deltaTime/2;
			float x = Mathf.Lerp(Door_Right.transform.localPosition.x, 200f, dtime/sec);
			float xx = Mathf.Lerp(Door_Left.transform.localPosition.x, -200f, dtime/sec);
			Door_Right.transform.localPosition = new Vector3(x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
			Door_Left.transform.localPosition = new Vector3(xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
			yield return new WaitForSeconds(0.01f);
			Debug.Log("aha-n_" + x);
			// The doors snap to ±175 once the right door passes 174.9, so the ±200 target is never
			// reached. Only then does Door_Open become tappable.
			if(x > 175 - 0.1f)
			{
				Door_Right.transform.localPosition = new Vector3(175, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
				Door_Left.transform.localPosition = new Vector3(-175, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
				Door_Open.collider.enabled = true;
				break;
			}
		}
	}

	/// <summary>
	/// Shows the sparkle for 1.5 s, hides it for 1.5 s, then starts itself again by name, giving a
	/// 3-second loop until Item1 stops it.
	/// </summary>
	IEnumerator kiraAction()
	{
		St21_Kira.renderer.enabled = true;
		yield return new WaitForSeconds(1.5f);
		St21_Kira.renderer.enabled = false;
		yield return new WaitForSeconds(1.5f);
		StopCoroutine("kiraAction");
		StartCoroutine("kiraAction");
	}
}
