/*
 * Runs another escape stage: an intro dialogue, a looping sparkle, a key and a sword item, zoomed
 * up screens and a five-digit keypad. GimmicAction checks tap names against fixed strings; UseItem
 * moves each item's flags through a three-step cycle that the Key_Hole and St22_Figure taps
 * consume. Using the key reveals Machinery, and a correct keypad entry reveals Item2. Using the
 * sword on the figure sets clear_flg and shows Door_Open, after which the Door_Close tap slides
 * the doors and enables Door_Open's collider for BM.StageClear.
 */
using UnityEngine;
using System.Collections;
using System;

public class ManagerSt22 : MonoBehaviour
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
	/// Index of the next TextList entry; _Start shows entry 0 and each later SerifuChange call
	/// advances it.
	/// </summary>
	private int SerifuCnt;

	public GameObject Door_Open;
	public GameObject Door_Close;
	public GameObject Door_Left;
	public GameObject Door_Right;
	
	public tk2dSprite Key_Hole;
	
	public GameObject Machinery;
	
	public tk2dSprite St22_Figure;
	public tk2dSprite St22_FigureDummy;

	// アップ画面の状態
	private bool clearop_flg;
	private bool VenderUnderUp_flg;
	/// <summary>
	/// Set only by using the sword on the figure; it gates the door slide in GimmicAction.
	/// </summary>
	private bool clear_flg;
	
	/// <summary>
	/// key_* and sword_* hold each item's up and use states as moved by UseItem.
	/// </summary>
	private bool key_useflg;
	private bool key_upflg;
	
	private bool sword_useflg;
	private bool sword_upflg;

	private bool tag_upflg;
	private bool mac_upflg;
	// テンキー
	private bool tenkey_upflg;
	/// <summary>
	/// Tk_Num are the five display slots, filled left to right; Tk_InputNum supplies the sprite for
	/// each pressed button.
	/// </summary>
	public tk2dSprite[] Tk_Num;
	public tk2dSprite[] Tk_Input;
	public tk2dSprite[] Tk_InputNum;

	/// <summary>
	/// Holds the button index pressed into each slot, not a label, and is checked by InputCheck.
	/// </summary>
	public int[] tk_num = new int[5];

	public tk2dSprite kiraDummy;
	public tk2dSprite Item2;

	void Start()
	{
		StartCoroutine("_Start");
	}

	/// <summary>
	/// After a one-second delay it opens the text panel and shows the first dialogue line, with the
	/// sparkle already looping.
	/// </summary>
	IEnumerator _Start()
	{	
		StartCoroutine("kirakiraAction");
		yield return new WaitForSeconds(1f);
		BM.TextUp("TextUp");
		BtnTap.SetActive(true);
		SerifuChange();
	}

	public void SerifuChange()
	{
		// Needs an entry after the current one. When that entry is "End", the current line is the
		// last one, so the tap button gives way to the close button.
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
		
		
		if(SpriteName == "st22_key")
		{
			// 使用済みの場合
			if(!key_useflg && !key_upflg)
			{
				key_upflg = true;
			}
			// 使用済みだが拡大状態又は使用中の場合
			else if(!key_useflg && key_upflg)
			{
				key_useflg = true;
			}
			// 使用中の場合
			else if(key_useflg && key_upflg)
			{
				key_useflg = false;
				key_upflg = false;
			}
		}
		
		if(SpriteName == "st22_sword")
		{
			// 使用済みの場合
			if(!sword_useflg && !sword_upflg)
			{
				sword_upflg = true;
			}
			// 使用済みだが拡大状態又は使用中の場合
			else if(!sword_useflg && sword_upflg)
			{
				sword_useflg = true;
			}
			// 使用中の場合
			else if(sword_useflg && sword_upflg)
			{
				sword_useflg = false;
				sword_upflg = false;
			}
		}
	}
	
	/// <summary>
	/// Resets the named item's cycle to its first state.
	/// </summary>
	public void ItemUseFlgOff( string SpriteName)
	{
		if(SpriteName == "st22_key")
		{
			key_useflg = false;
			key_upflg = false;
		}
		
		if(SpriteName == "st22_sword")
		{
			sword_useflg = false;
			sword_upflg = false;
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
			if(clear_flg == true)
			{
				// clearop_flg lets the door sound and slide start only once, even if Door_Close is
				// tapped again.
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

			BM.StageClear();
		}




		
		if(GimmicName == "Item1")
		{
			kiraDummy.renderer.enabled = false;
			StopCoroutine("kirakiraAction");
		}
		
		if(GimmicName == "Tag_Up")
		{
			BM.BackBtnOnMouseDown("st22_key");
			BM.UpScreen("Tag_Up");
			tag_upflg = true;
		}
		
		if(GimmicName == "St22_Hint")
		{
			BM.BackBtnOnMouseDown("PrizeOut");
			BM.UpScreen("St22_Hint");
			mac_upflg = true;
		}
		if(GimmicName == "St22_Change")
		{
			BM.BackBtnOnMouseDown("CapMachine_Blue");
			BM.UpScreen("St22_Change");
			tenkey_upflg = true;
		}
		
		if(GimmicName == "Vendor_Under")
		{
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("Vendor_Under");
			VenderUnderUp_flg = true;
		}


		// 鍵使う
		if(GimmicName == "Key_Hole")
		{
			// Either selection state opens the lock. This clears the key flags, removes the key
			// hole's sprite and collider, and shows the machinery.
			if(key_useflg == true || key_upflg == true)
			{
				//開ける音
				AudioController.Play("use_key");
				key_useflg = false;
				key_upflg = false;
				Key_Hole.renderer.enabled = false;
				Key_Hole.collider.enabled = false;
				// 鍵開けたら出てくる部品
				Machinery.SetActive(true);
			}
		}

		// 剣使う
		if(GimmicName == "St22_Figure")
		{
			// Placing the sword finishes the stage puzzle: both figure sprites change, clear_flg
			// is set and the open door is shown.
			if(sword_useflg == true || sword_upflg == true)
			{
				IM.UseItemViewDisable("st22_sword");
				sword_useflg = false;
				sword_upflg = false;
				St22_Figure.SetSprite("st22_figure_02");
				St22_FigureDummy.SetSprite("st22_figure_02");
				clear_flg = true;
				Door_Close.renderer.enabled = false;
				Door_Open.SetActive(true);
			}
		}
		
		if(GimmicName.Contains("Tk_Input_"))
		{
			AudioController.Play("btn_tenkey");
			int GimmicNameNum = 0;
			// "Tk_Input_3" becomes index 2. Each press fills the next empty display slot.
			Int32.TryParse(GimmicName.Replace("Tk_Input_", string.Empty), out GimmicNameNum);
			InputChange(GimmicNameNum - 1);
		}
		
		if(GimmicName == "Tk_InputClear")
		{
			AudioController.Play("btn_tenkey");
			InputClear();
		}
		if(GimmicName == "Tk_InputOK")
		{
			InputCheck();
		}		
	}

	public void TapBtnAction()
	{

	}

	public void BackBtnAction()
	{
		if(VenderUnderUp_flg == true)
		{
			BM.BackBtnOnMouseDown("Vendor_Under");
			BM.UpScreen("Vendor_Bottom");
			VenderUnderUp_flg = false;
		}

		
		if(tag_upflg == true)
		{
			BM.BackBtnOnMouseDown("Tag_Up");
			BM.UpScreen("st22_key");
			tag_upflg = false;
		}
		
		if(mac_upflg == true)
		{
			BM.BackBtnOnMouseDown("St22_Hint");
			BM.UpScreen("PrizeOut");
			mac_upflg = false;
		}
		if(tenkey_upflg == true)
		{
			BM.BackBtnOnMouseDown("St22_Change");
			BM.UpScreen("CapMachine_Blue");
			tenkey_upflg = false;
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
		TextLabel.text = StageText.Data[num].Text.Replace("¥n", "\n");
	}

	public void RedirectedOnTriggerEnter (Collider collider ) {}
	public void RedirectedOnCollisionEnter (Collision collision ) {}
	
	// Unityのホームが押された場合のイベントを検知する
	private bool ispause = false;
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
			// The fade runs for about twice sec in real time because deltaTime is halved; the
			// callback runs afterwards if it is not null.
			aTime += (Time.deltaTime/2);
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);//色変
			yield return 0;
		}
		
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
			// This is the reverse of GoAlpha0, raising alpha from 0 toward 1 on the same timing.
			aTime += (Time.deltaTime/2);
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);//色変
			yield return 0;
		}
		
		if(cb!=null) cb();
		yield return 0;
	}

	// 文字を表示、点灯させる

	void InputChange(int num)
	{
		// The first slot whose renderer is off takes the entry, so the slots fill in order and a
		// sixth press is ignored until InputClear. Visibility, not tk_num, marks a slot as filled.
		if(Tk_Num[0].renderer.enabled == false)
		{
			string s = Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[0].renderer.enabled = true;
			Tk_Num[0].SetSprite(s);
			tk_num[0] = num;
		}
		else if(Tk_Num[1].renderer.enabled == false)
		{
			string s = Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[1].renderer.enabled = true;
			Tk_Num[1].SetSprite(s);
			tk_num[1] = num;
		}
		else if(Tk_Num[2].renderer.enabled == false)
		{
			string s = Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[2].renderer.enabled = true;
			Tk_Num[2].SetSprite(s);
			tk_num[2] = num;
		}
		else if(Tk_Num[3].renderer.enabled == false)
		{
			string s = Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[3].renderer.enabled = true;
			Tk_Num[3].SetSprite(s);
			tk_num[3] = num;
		}
		else if(Tk_Num[4].renderer.enabled == false)
		{
			string s = Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[4].renderer.enabled = true;
			Tk_Num[4].SetSprite(s);
			tk_num[4] = num;
		}
	}

	void InputCheck()
	{
		// The stored indices 8, 2, 1, 0, 0 match pressing Tk_Input_9, Tk_Input_3, Tk_Input_2,
		// Tk_Input_1 and Tk_Input_1 in that order. The fifth-slot visibility check is needed
		// because empty slots also hold 0, so three presses alone would otherwise match.
		if(tk_num[0] == 8 && tk_num[1] == 2 && tk_num[2] == 1 && tk_num[3] == 0 && tk_num[4] == 0 && Tk_Num[4].renderer.enabled)
		{
			// Tk_Input needs at least 12 entries. Turning their colliders off freezes the keypad
			// once solved.
			for(int i = 0; i< 12; i++)
			{
				Tk_Input[i].collider.enabled = false;
			}
			
			Item2.renderer.enabled = true;
			Item2.collider.enabled = true;
			
			BM.BackBtnOnMouseDown("St22_Change");
			BM.UpScreen("CapMachine_Blue");
			tenkey_upflg = false;
			AudioController.Play("tenkey_clear");
		}
		else
		{
			// A wrong entry stays on the display until Tk_InputClear is pressed.
			AudioController.Play("tenkey_miss");
		}
	}
	
	void InputClear()
	{
		// Zeroing the values and hiding all five slots makes the next press land in slot 0 again.
		for(int i = 0; i< 5; i++)
		{
			tk_num[i] = 0;
			Tk_Num[i].renderer.enabled = false; 
		}
	}
	
	/// <summary>
	/// This is a 3-second on/off loop that restarts itself by name; the Item1 tap stops it and
	/// hides the sprite.
	/// </summary>
	IEnumerator kirakiraAction()
	{
		kiraDummy.renderer.enabled = true;
		yield return new WaitForSeconds(1.5f);
		kiraDummy.renderer.enabled = false;
		yield return new WaitForSeconds(1.5f);
		StopCoroutine("kirakiraAction");
		StartCoroutine("kirakiraAction");
	}

	IEnumerator StageClear(float sec)
	{
		float dtime = 0;
		while(dtime < sec)
		{
			dtime += Time.deltaTime/2;
			// This lerps from the current position toward ±200 each step, so the doors slow as
			// they open. Time is halved as in the fades.
			float x = Mathf.Lerp(Door_Right.transform.localPosition.x, 200f, dtime/sec);
			float xx = Mathf.Lerp(Door_Left.transform.localPosition.x, -200f, dtime/sec);
			Door_Right.transform.localPosition = new Vector3(x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
			Door_Left.transform.localPosition = new Vector3(xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
			yield return new WaitForSeconds(0.01f);
			Debug.Log("aha-n_" + x);
			// The doors snap to ±175 once the right door passes 174.9. Enabling Door_Open's
			// collider here is what lets its tap reach BM.StageClear.
			if(x > 175 - 0.1f)
			{
				Door_Right.transform.localPosition = new Vector3(175, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
				Door_Left.transform.localPosition = new Vector3(-175, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
				Door_Open.collider.enabled = true;
				break;
			}
		}
	}
}
