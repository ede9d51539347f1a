/*
 * Runs a stage in which a bill is exchanged and a three-digit keypad opens the door. UseItem
 * cycles the bill's selection, and tapping Change_Kawa with the bill selected reveals the coin and
 * enables the keypad buttons. Each St02_Btn_N tap rolls digit N forward, and InputCheck then tests
 * the code. A correct code sets clear_flg and shows the open door, so the next Door_Close tap
 * starts StageClear, which slides the halves apart and enables Door_Open. The first Door_Open tap
 * ends the stage through BM. Dialogue, back button and ad-on-resume work as in the other stage
 * managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

public class ManagerSt02 : MonoBehaviour
{
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	public CharacterManager CM;

	public GameObject ClearObj;

	public GameObject UpScreenCloseBtn;

	public GameObject BtnTap;

	//現在セリフ表示用ラベル
	public UILabel TextLabel;

	//シナリオリスト
	public TextList StageText;

//--------シナリオ
	//セリフ進行度
	private int SerifuCnt = 0;

	public GameObject Door_Open;
	public GameObject Door_Close;
	public GameObject Door_Left;
	public GameObject Door_Right;
	
	/// <summary>
	/// Latched by the first Door_Open tap. It keeps BM.StageClear from running twice and blocks any
	/// further Door_Close taps.
	/// </summary>
	private bool clearop_flg;

	private bool VenderUnderUp_flg = false;
	private bool clear_flg = false;

	/// <summary>
	/// Bill selection state driven by UseItem; Change_Kawa accepts the bill when either flag is
	/// set.
	/// </summary>
	private bool bill_useflg = false;
	private bool bill_upflg = false;

	public tk2dSprite St02_Change_Coin_sprt;
	public tk2dSprite Change_Kawa_sprt;

	public tk2dSprite[] St02_Btn;
	public tk2dSprite[] St02_Input;

	/// <summary>
	/// Current digit, 0 to 9, of each of the three keypad slots; all slots start at 0.
	/// </summary>
	private int[] St02_Input_num = new int[3];

	/// <summary>
	/// Records that a pause was seen, so only a resume that follows it triggers the ad.
	/// </summary>
	private bool ispause=false;
	void Start()
	{
		StartCoroutine("_Start");
	}
	private IEnumerator _Start()
	{
		yield return new WaitForSeconds(1f);
		
		BM.TextUp("TextUp");
		BtnTap.SetActive(true);
		SerifuChange();
	}
	/// <summary>
	/// Shows the current entry and advances SerifuCnt. A following entry must exist: when its
	/// Charactor is End, the current line is the last one, and the tap button gives way to the
	/// close button.
	/// </summary>
	public void SerifuChange()
	{
		if(StageText.Data[SerifuCnt+1].Charactor == "End")
		{
			StageTextProcessing(SerifuCnt);
			BtnTap.SetActive(false);
			UpScreenCloseBtn.SetActive(true);
		}
		else
		{
			StageTextProcessing(SerifuCnt);
		}
		SerifuCnt ++;
	}

	/// <summary>
	/// Each bill tap moves one step through none, then up, then up plus use, then back to none;
	/// other sprite names are ignored.
	/// </summary>
	private void UseItem(string SpriteName)
	{
		if(SpriteName == "st02_bill")
		{
			if(!bill_useflg && !bill_upflg)
			{
				bill_upflg = true;
			}
			else if(!bill_useflg && bill_upflg)
			{
				bill_useflg = true;
			}
			else if(bill_useflg && bill_upflg)
			{
				bill_useflg = false;
				bill_upflg = false;
			}
		}
	}
	
	public void ItemUseFlgOff(string SpriteName)
	{
	}
	
	private void GimmicAction(string GimmicName)
	{
		if(GimmicName == "Vendor_Under")
		{
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("Vendor_Under");
			VenderUnderUp_flg = true;
		}
		if(GimmicName == "Door_Close")
		{
			// clear_flg is set only by a correct code in InputCheck. Disabling this collider after
			// the slide starts keeps a second tap from starting StageClear again.
			if(clear_flg && !clearop_flg)
			{
				AudioController.Play("open_door");
				StartCoroutine("StageClear", 30f);
				Door_Close.collider.enabled = false;
			}
			//collider enabled関数内にて
		}
		
		if(GimmicName == "Door_Open")
		{
			if(!clearop_flg)
			{
				AudioController.Play("open_door");
				BM.StageClear();	
				clearop_flg = true;
			}
		}

		if(GimmicName == "Change_Kawa")
		{
			// The bill is consumed, and the coin sprite becomes visible and tappable. Change_Kawa
			// stops taking taps, and every keypad button is enabled.
			if(bill_useflg || bill_upflg)
			{
				IM.UseItemViewDisable("st02_bill");
				bill_useflg = false;
				bill_upflg = false;
				AudioController.Play("st00_keydrop");
				St02_Change_Coin_sprt.renderer.enabled = true;
				St02_Change_Coin_sprt.collider.enabled = true;
				Change_Kawa_sprt.collider.enabled = false;
				for(var a = 0; a < St02_Btn.Length; a ++)
				{
					St02_Btn[a].collider.enabled = true;
				}
			}
		}

		// The number after the prefix is 1-based, so St02_Btn_2 rolls slot index 1. Button names
		// must end in 1 to 3 to stay within the three slots.
		if(GimmicName.Contains("St02_Btn_"))
		{
			int changenum;
			int.TryParse(GimmicName.Replace("St02_Btn_",string.Empty), out changenum);
			InputChangeBtn(changenum - 1);
			InputCheck();
		}
	}
	
	//下記はタップボタンを押した時の関数
	public void TapBtnAction()
	{

	}
	//下記は帰るボタンを押した時の関数
	public void BackBtnAction()
	{
		if(VenderUnderUp_flg)
		{
			BM.BackBtnOnMouseDown("Vendor_Under");
			BM.UpScreen("Vendor_Bottom");
			VenderUnderUp_flg = false;
		}
	}
	
	private void UpScreenSerifu(string Name)
	{
		
	}
	

	//セリフ進行度に沿って、キャラクターとセリフを表示
	private void StageTextProcessing(int num)
	{
		CM.CharaUpOn(StageText.Data[num].Charactor);
		CM.CharaNameChange(StageText.Data[num].Charactor);
		CM.CharacterFaceChange(StageText.Data[num].Charactor);
		// The yen sign followed by n in scenario text becomes a real newline on the label.
		TextLabel.text = (StageText.Data[num].Text).Replace("¥n","\n");
	}
	
	public void RedirectedOnTriggerEnter(Collider collider)
	{
	}
	
	public void RedirectedOnCollisionEnter(Collision collision)
	{
	}
	
//---------------------------------------------------------------
//---------------------------------------------------------------


	private void OnApplicationPause(bool pauseStatus) {

		// The ad is shown only on a resume that follows a recorded pause, and only when an
		// AdManager instance exists.
		if( pauseStatus == true )
		{
			if( this.ispause == false )
			{
				this.ispause = true;
			}
		}
		else if( this.ispause == true )
		{
			this.ispause = false;
			if(Singleton<AdManager>.Instance != null)
			{
				Singleton<AdManager>.Instance.GoodAdShow();
			}
		}
	}
	
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, Action cb)
	{
		float aTime = 0;
		while(aTime < sec)
		{
			// Half the frame time per frame makes the fade from 1 to 0 take about twice sec; the
			// callback runs once afterwards.
			aTime += Time.deltaTime/2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);
			yield return 0;
		}
		if(cb != null)
		{
			cb();
		}
		yield return 0;
	}
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, Action cb)
	{
		float aTime = 0;
		while(aTime < sec)
		{
			// Same timing as GoAlpha0, but alpha rises from 0 toward 1.
			aTime += Time.deltaTime/2;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, (aTime/sec));
			yield return 0;
		}
		if(cb != null)
		{
			cb();
		}
		yield return 0;
	}
	
	/// <summary>
	/// Rolls one slot forward and wraps around: 8 becomes 9 and 9 becomes 0. The sprite named
	/// up_tenkey_ plus the new digit shows the value.
	/// </summary>
	private void InputChangeBtn(int num)
	{
		if(St02_Input_num[num] < 9)
		{
			St02_Input_num[num] ++;
			St02_Input[num].SetSprite("up_tenkey_"+St02_Input_num[num]);
		}
		else
		{
			St02_Input_num[num] = 0;
			St02_Input[num].SetSprite("up_tenkey_"+St02_Input_num[num]);
		}
	}
	private void InputCheck()
	{
		// The code is tested after every roll. Slots reading 1, 5 and 4 lock every keypad button,
		// set clear_flg and swap the door images.
		if(St02_Input_num[0] == 1 && St02_Input_num[1] == 5 && St02_Input_num[2] == 4)
		{
			for(var a = 0; a < St02_Btn.Length; a++)
			{
				St02_Btn[a].collider.enabled = false;
			}
			BM.BackBtnOnMouseDown("St02_Change");
			AudioController.Play("tenkey_clear");
			clear_flg = true;
			
			if(clear_flg)
			{
				AudioController.Play("tenkey_clear");
				// Only the renderer is hidden, so Door_Close keeps its collider and the next tap
				// on it starts the slide in GimmicAction.
				Door_Close.renderer.enabled = false;
				Door_Open.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Lerps each door half from its current x toward plus or minus 200 by a growing fraction
	/// dtime/sec, where dtime gains half the last frame time per step. Once the right half passes
	/// 174.9, both snap to plus and minus 175 and Door_Open becomes tappable.
	/// </summary>
	private IEnumerator StageClear(float sec)
	{
		var dtime = 0.0f;
		while(dtime < sec)
		{
			dtime += Time.deltaTime/2;
			var x = Mathf.Lerp(Door_Right.transform.localPosition.x, 200, dtime/sec);
			var xx = Mathf.Lerp(Door_Left.transform.localPosition.x, -200, dtime/sec);
			Door_Right.transform.localPosition = new Vector3(x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
			Door_Left.transform.localPosition = new Vector3(xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
			
			yield return new WaitForSeconds(0.01f);
			Debug.Log ("aha-n_" + x);
			if(x > 174.9f)
			{
				Door_Right.transform.localPosition = new Vector3(175, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
				Door_Left.transform.localPosition = new Vector3(-175, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
				Door_Open.collider.enabled = true;
				break;
			}
		}
	}
}
