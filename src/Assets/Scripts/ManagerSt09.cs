/*
 * Runs a stage whose exit opens through a five-digit keypad and whose UFO display is tied to a
 * minigame through MiM. On start it waits a second and shows the dialogue one line per
 * SerifuChange call, while GimmicAction turns tapped gimmick names into zoom screens, UFO
 * animation control and keypad input. Update polls MiM's shared state each frame, adding HP once
 * per minigame success and swapping sprites once the UFO prize is reported. A correct code sets
 * clear_flg and reveals Door_Open. A later Door_Close tap then slides the panels apart once, and
 * Door_Open finishes the stage through BM.
 */
using UnityEngine;
using System;
using System.Collections;

public class ManagerSt09 : MonoBehaviour
{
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
		private int SerifuCnt;

		public GameObject Door_Open;
		public GameObject Door_Close;
		public GameObject Door_Left;
		public GameObject Door_Right;


		private bool clearop_flg;
		private bool VenderUnderUp_flg;
		private bool clear_flg;

		private bool key_useflg;
		private bool key_upflg;

		public Animation St09_UFO_anim;
		public tk2dSprite St09_UFO;
		public GameObject Screen_Bg;
		/// <summary>
		/// True while Screen_Bg has started UFO_Move, so btn_gmclose only acts on an animation
		/// started here.
		/// </summary>
		private bool anim_tog;
		private bool st09_ufo_getflg;

		public tk2dSprite St09_Dummy;
		public tk2dSprite Mouth_Top;
		public tk2dSprite Item1;

		public GameObject UFO;
		public GameObject UFO_open;
		/// <summary>
		/// Limits HP_Add to one call per st09_flg success; Screen_Bg clears it to allow the next
		/// one.
		/// </summary>
		private bool add_hp_flg;
		public tk2dSprite[] Tk_Num;
		public tk2dSprite[] Tk_Input;
		public tk2dSprite[] Tk_InputNum;
		private bool ispause;

		public int[] tk_num = new int[5];

//-----------------------------------------------------------------------------------------------
	private void Start ()
	{
		// コルーチンを開始
		StartCoroutine ("_Start");
	}

	void Update ()
	{
			// Checked every frame; the add_hp_flg guard keeps HP_Add to a single call while
			// st09_flg stays true.
			if (MiM.ShD.st09_flg == true && add_hp_flg == false)
			{
				MiM.HP_Add();
				St09_UFO_anim.Stop("UFO_Move");
				St09_UFO.SetSprite("st09_ufo_04");
				add_hp_flg = true;
			}
			else if (MiM.CD.get_prize_name == "st09_ufo")
			{
					// Runs on every frame where the prize name is st09_ufo and the HP branch did
					// not fire; the repeated assignments give the same result each time.
					Mouth_Top.SetSprite("up02_top_02");
					St09_Dummy.renderer.enabled = false;
					Item1.SetActive(true);
					st09_ufo_getflg = true;
			}


	}

	// 一定時間停止
	private IEnumerator _Start ()
	{
			yield return new WaitForSeconds (1f);	// n秒間停止
			BM.TextUp ("TextUp");
			BtnTap.SetActive (true);

			// コルーチンを終了
			SerifuChange ();
	}

    // 台詞変更
    public void SerifuChange()
    {
		// Looks one entry ahead, so StageText must end with an End entry; reaching it hides the
		// tap button and shows the close button.
		if (StageText.Data [SerifuCnt + 1].Charactor == "End") {
			StageTextProcessing (SerifuCnt);
			BtnTap.SetActive (false);
			UpScreenCloseBtn.SetActive (true);
		} else {
			StageTextProcessing (SerifuCnt);
		}
		SerifuCnt++; 
    }

	// ---アイテムタップアクション---
	private void UseItem (string SpriteName)
	{
			if (SpriteName == "st00_key")
			{
					
					// Taps cycle the key flags from none, to key_upflg, to both, and back to none.
					if (key_useflg == false && key_upflg == false)
					{
							key_upflg = true;	
					}
					else if (key_useflg == false && key_upflg == true)
					{
							key_useflg = true;
							
					}
					else if (key_useflg == true && key_upflg == true)
					{
							key_useflg = false;
							key_upflg = false;
					}	
			
			}	
	}
	
	// フラグOFF
	public void ItemUseFlgOff(string SpriteName)
	{

	}

	// ギミックアクション
	void GimmicAction (string GimmicName)
	{

			if (GimmicName == "Vendor_Under")
			{
					BM.BackBtnOnMouseDown("Vendor_Bottom");
					BM.UpScreen ("Vendor_Under");
					VenderUnderUp_flg = true;
			}
			// Needs the keypad solved, and runs once because clearop_flg stays true afterward, so
			// repeated taps cannot start a second StageClear.
			if (GimmicName == "Door_Close" && clear_flg == true && clearop_flg == false)
			{
					AudioController.Play("open_door");
					StartCoroutine("StageClear",30f);	
					clearop_flg = true;
			}	

			if (GimmicName == "Door_Open")
			{
					BM.StageClear();
			}
			// Starts the UFO animation and clears add_hp_flg so the next minigame success adds HP
			// again.
			if (GimmicName == "Screen_Bg")
			{
					St09_UFO_anim.Play("UFO_Move");
					anim_tog = true;
					add_hp_flg = false;
			}	
			// Also clears MiM's st09_flg, so a success that has already been handled is not
			// counted again after the next Screen_Bg.
			if (GimmicName == "btn_gmclose" && anim_tog == true)
			{
					St09_UFO_anim.Stop("UFO_Move");
					St09_UFO.SetSprite("st09_ufo_03");
					MiM.ShD.st09_flg = false;
					anim_tog = false;
			}
			if (GimmicName == "St09_UFO_Up")
			{
					UFO.SetActive(false);
					UFO_open.SetActive(true);
			}
			// Tk_InputClear and Tk_InputOK do not match, since they lack the underscore. The
			// suffix minus one is stored, so Tk_Input_1 is stored as 0.
			if (GimmicName.Contains("Tk_Input_"))
			{
					int varNumber;
					int.TryParse(GimmicName.Replace("Tk_Input_",string.Empty),out varNumber);
					AudioController.Play("btn_tenkey");
					InputChange(varNumber - 1);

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

	}

	//------------------------------------------------------------------
	// タップボタン
	public void TapBtnAction()
	{

	}

	// ロールバック

	public void BackBtnAction()
	{
			// Undoes the Vendor_Under zoom by reopening Vendor_Bottom.
			if (VenderUnderUp_flg)
			{
					BM.BackBtnOnMouseDown("Vendor_Under");
					BM.UpScreen("Vendor_Bottom");
					VenderUnderUp_flg = false;
			}	
	}

	//------------------------------------------------------------------
	void UpScreenSerifu (string Name)
	{
	}

	// セリフ処理
	void StageTextProcessing(int num)
	{
		CM.CharaUpOn(StageText.Data[num].Charactor);
		CM.CharaNameChange(StageText.Data[num].Charactor);
		CM.CharacterFaceChange(StageText.Data[num].Charactor);
		// The two characters ¥n in entries become a real line break.
		TextLabel.text = StageText.Data[num].Text.Replace("¥n","\n");
	}

	// ---Errer Reference---

	public void RedirectedOnTriggerEnter (Collider collider)
	{

	}

	public void RedirectedOnCollisionEnter (Collision collision)
	{

	}


	void OnApplicationPause(bool pauseStatus) {
			if (pauseStatus)
			{
					// ispause makes the ad show once per pause-resume pair.
					if (ispause == false)
					{
							ispause = true;				
					}
			}
			else
			{
					if(ispause == true)
					{
							ispause = false;
							// 広告表示
							if(Singleton<AdManager>.Instance != null)
							{
									Singleton<AdManager>.Instance.GoodAdShow();
							}
					}
			}
	}

	/// <summary>
	/// Fades alpha from 1 toward 0 over about 2 × sec seconds, because each frame adds only half
	/// the frame time; cb runs afterward if given.
	/// </summary>
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, Action cb)
	{
			var aTime = 0.0f;
			while (aTime < sec)
			{
					aTime += Time.deltaTime/2;
					sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,1 - aTime / sec);
					yield return 0;
			}
			if(cb != null)
					cb();
			yield return 0;
	}

	/// <summary>
	/// Raises alpha from 0 toward 1 at the same half-speed rate as GoAlpha0.
	/// </summary>
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, Action cb)
	{
			var aTime = 0.0f;
			while (aTime < sec)
			{
					aTime += Time.deltaTime/2;
					sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,aTime/sec);
					yield return 0;
			}
			if(cb != null)
					cb();
			yield return 0;
	}


	// 数字キー入力		
	void InputChange(int num)
	{
			string	varSprite ;			
			// Fills the first hidden slot, in order 0 to 4, copying the tapped key's sprite name.
			// With all five slots visible, taps are ignored until InputClear.
			if 	(Tk_Num[0].renderer.enabled == false)			
			{
					varSprite = Tk_InputNum[num].GetCurrentSpriteDef().name ;
					Tk_Num[0].renderer.enabled = true;
					Tk_Num[0].SetSprite(varSprite);
					tk_num[0] = num;		
			}					
			else if (Tk_Num[1].renderer.enabled == false)			
			{
					varSprite = Tk_InputNum[num].GetCurrentSpriteDef().name ;
					Tk_Num[1].renderer.enabled = true;
					Tk_Num[1].SetSprite(varSprite);
					tk_num[1] = num;					
			}					
			else if (Tk_Num[2].renderer.enabled == false)			
			{
					varSprite = Tk_InputNum[num].GetCurrentSpriteDef().name ;
					Tk_Num[2].renderer.enabled = true;
					Tk_Num[2].SetSprite(varSprite);
					tk_num[2] = num;		
			}					
			else if (Tk_Num[3].renderer.enabled == false)			
			{
					varSprite = Tk_InputNum[num].GetCurrentSpriteDef().name ;
					Tk_Num[3].renderer.enabled = true;
					Tk_Num[3].SetSprite(varSprite);
					tk_num[3] = num;		
			}					
			else if (Tk_Num[4].renderer.enabled == false)			
			{
					varSprite = Tk_InputNum[num].GetCurrentSpriteDef().name ;
					Tk_Num[4].renderer.enabled = true;
					Tk_Num[4].SetSprite(varSprite);
					tk_num[4] = num;		
			}			
	}

	void InputCheck()
	{
			// The stored values 8, 7, 4, 5, 0 match taps on Tk_Input_9, 8, 5, 6 and 1. A visible
			// Tk_Num[4] means every slot was filled, since slots fill in order.
			if (tk_num[0] == 8 && tk_num[1] == 7 && tk_num[2] == 4 && tk_num[3] == 5 && tk_num[4] == 0 && Tk_Num[4].renderer.enabled)
			{
					// Assumes at least 12 Tk_Input entries; turning their colliders off stops any
					// further keypad input.
					for (int i = 0; i < 12; i++)
					{
						Tk_Input[i].collider.enabled = false;
					
					}
					AudioController.Play("tenkey_clear");
					clear_flg = true;
					// Door_Close only loses its renderer; its GameObject stays active.
					Door_Close.renderer.enabled = false;
					Door_Open.SetActive(true);
					BM.BackBtnOnMouseDown("St09_Change");
			}			
			else
			{
					AudioController.Play("tenkey_miss");
			}
	
	}
	void InputClear()
	{
			// Empties all five slots so entry restarts at slot 0.
			for (int i = 0; i < 5; i++)
			{
					tk_num[i] = 0;
					Tk_Num[i].renderer.enabled = false;
			} 
	}

	/// <summary>
	/// Lerps each panel from its current x toward ±200 by dtime/sec, where dtime grows by half the
	/// frame time. When the right panel passes 174.9, both snap to ±175 and Door_Open's collider is
	/// enabled.
	/// </summary>
	private IEnumerator StageClear (float sec)
	{
			var dtime = 0.0f;
			while (dtime < sec)
			{
					dtime += Time.deltaTime /2;
					
					float _x = Mathf.Lerp(Door_Right.transform.localPosition.x, 200, dtime/sec);	
					float _xx = Mathf.Lerp(Door_Left.transform.localPosition.x, -200, dtime/sec);


					Door_Right.transform.localPosition = new Vector3(_x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
					Door_Left.transform.localPosition = new Vector3(_xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);


					yield return new WaitForSeconds(0.01f);
					Debug.Log("aha-n_" + _x);
					if (_x > 174.9f)
					{
							Door_Right.transform.localPosition = new Vector3(175, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
							Door_Left.transform.localPosition = new Vector3(-175, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
							Door_Open.collider.enabled = true;
							break;
					}		
			}

	}	
}
