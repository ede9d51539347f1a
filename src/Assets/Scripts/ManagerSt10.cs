/*
 * Runs a timing stage in which lamps fall one at a time toward a gate while the player taps
 * numbered Popn inputs. LampMove launches the lamp for the current lamp_cnt step. st10_Popn
 * reports each lamp's arrival at Popn_Gate by sending LampSet, which advances to the next step or,
 * after step 9, calls ClearCheck. InputCheck scores at most one hit per step through tap_ok, and
 * only five steps can score; ClearCheck needs all five, or it resets the run. Success sets
 * clear_flg and reveals Door_Open, after which a Door_Close tap slides the panels apart once.
 */
using UnityEngine;
using System;
using System.Collections;

public class ManagerSt10 : MonoBehaviour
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


		private bool clearop_flg;
		private bool VenderUnderUp_flg;
		private bool clear_flg;

		private bool key_useflg;
		private bool key_upflg;

		/// <summary>
		/// Hits scored in the current run; ClearCheck needs exactly 5.
		/// </summary>
		private int clear_cnt = 0;
		public GameObject[] Popn_Lamp;
		/// <summary>
		/// Negative, so lamps travel opposite their own up direction at 120 units per second.
		/// </summary>
		private float st10_lamp_speed = -120;
		public tk2dSprite[] Popn_Input;
		public GameObject St10_Font;
		/// <summary>
		/// Allows at most one scored hit per lamp step; LampSet sets it again for each new step.
		/// </summary>
		private bool tap_ok = true;
		/// <summary>
		/// Current lamp step, 0 to 9, which picks the lamp LampMove launches and the input
		/// InputCheck accepts.
		/// </summary>
		private int lamp_cnt;
		/// <summary>
		/// Set once the tutorial panel is dismissed; only after that does a Popn tap start a run.
		/// </summary>
		private bool tuto_flg;
		public GameObject Tuto_04;
		private bool ispause;

//-----------------------------------------------------------------------------------------------
	private void Start ()
	{
		// コルーチンを開始
		StartCoroutine ("_Start");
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
		// Looks one entry ahead, so StageText must end with an End entry.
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
			// Needs the lamp run cleared, and runs once because clearop_flg stays true afterward.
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

			// Starts a run from the current lamp_cnt, which is 0 after a failed ClearCheck, while
			// the stage is unsolved and the tutorial has been closed.
			if (GimmicName == "Popn")
			{
					if (!clear_flg && tuto_flg)
					{
						LampMove();
					}
			}	

			if (GimmicName.Contains("Popn_Input_"))
			{
					AudioController.Play("btn_tenkey");
					int varNumber;
					// The suffix is the 1-based input number; InputCheck uses num - 1 as the
					// Popn_Input index.
					int.TryParse(GimmicName.Replace("Popn_Input_",string.Empty),out varNumber);

					// Started as a coroutine so the button flash can wait 0.1 seconds.
					StartCoroutine("InputCheck",varNumber);

			}		

			// Closing the tutorial starts the first run and allows later restarts through Popn.
			if (GimmicName == "btn_tuto4")
			{
					Tuto_04.SetActive(false);
					LampMove();
					tuto_flg = true;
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
		TextLabel.text = StageText.Data[num].Text.Replace("¥n","\n");
	}

	/// <summary>
	/// Called through SendMessage when a lamp reaches the gate. For steps 0 to 8 it moves to the
	/// next step, reopens tap_ok and launches the next lamp. When step 9's lamp arrives, ClearCheck
	/// ends the run; lamp_cnt never goes past 9.
	/// </summary>
	public void LampSet ()
	{
			
			if (lamp_cnt < 9)
			{
					lamp_cnt++;
					tap_ok = true;
					LampMove();
			}	
			else
			{
					ClearCheck();
			}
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
	/// Fades alpha to 0 over about 2 × sec seconds, then runs cb if given.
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

	/// <summary>
	/// Hides the close button while a run is in progress and shows it again with the last lamp.
	/// Steps launch lamps 0, 3, 0, 5, 4, 1, 2, 0, 6, 5, so Popn_Lamp needs at least seven entries.
	/// No lamp follows itself directly, which matters because st10_Popn deactivates its lamp after
	/// LampSet returns.
	/// </summary>
	private void LampMove ()
	{
			UpScreenCloseBtn.SetActive(false);
			switch(lamp_cnt)
			{
			case 0:
					Popn_Lamp[0].SetActive(true);
					Popn_Lamp[0].rigidbody.velocity = Popn_Lamp[0].transform.up.normalized * st10_lamp_speed;
					break;
			case 1:
					Popn_Lamp[3].SetActive(true);
					Popn_Lamp[3].rigidbody.velocity = Popn_Lamp[3].transform.up.normalized * st10_lamp_speed;
					break;
			case 2:
					Popn_Lamp[0].SetActive(true);
					Popn_Lamp[0].rigidbody.velocity = Popn_Lamp[0].transform.up.normalized * st10_lamp_speed;
					break;
			case 3:
					Popn_Lamp[5].SetActive(true);
					Popn_Lamp[5].rigidbody.velocity = Popn_Lamp[5].transform.up.normalized * st10_lamp_speed;
					break;
			case 4:
					Popn_Lamp[4].SetActive(true);
					Popn_Lamp[4].rigidbody.velocity = Popn_Lamp[4].transform.up.normalized * st10_lamp_speed;
					break;
			case 5:
					Popn_Lamp[1].SetActive(true);
					Popn_Lamp[1].rigidbody.velocity = Popn_Lamp[1].transform.up.normalized * st10_lamp_speed;
					break;
			case 6:
					Popn_Lamp[2].SetActive(true);
					Popn_Lamp[2].rigidbody.velocity = Popn_Lamp[2].transform.up.normalized * st10_lamp_speed;
					break;
			case 7:
					Popn_Lamp[0].SetActive(true);
					Popn_Lamp[0].rigidbody.velocity = Popn_Lamp[0].transform.up.normalized * st10_lamp_speed;
					break;
			case 8:
					Popn_Lamp[6].SetActive(true);
					Popn_Lamp[6].rigidbody.velocity = Popn_Lamp[6].transform.up.normalized * st10_lamp_speed;
					break;
			case 9:
					Popn_Lamp[5].SetActive(true);
					Popn_Lamp[5].rigidbody.velocity = Popn_Lamp[5].transform.up.normalized * st10_lamp_speed;
					UpScreenCloseBtn.SetActive(true);
					break;			
			}
	}

	private IEnumerator InputCheck (int num)
	{
			// Only steps 0, 2 and 7 (lamp 0) with input 1, and steps 3 and 9 (lamp 5) with input
			// 6, score, so input n pairs with Popn_Lamp[n - 1]. Only the step is checked, not how
			// far the lamp has fallen. Taps on other steps or other inputs neither score nor use
			// up tap_ok.
			if (tap_ok && num == 1 && lamp_cnt == 0)
			{
					clear_cnt += 1;
					tap_ok = false;
			}			
			else if (tap_ok && num == 1 && lamp_cnt == 2)
			{
				clear_cnt += 1;
				tap_ok = false;
			}
			else if (tap_ok && num == 6 && lamp_cnt == 3)
			{
				clear_cnt += 1;
				tap_ok = false;
			}
			else if (tap_ok && num == 1 && lamp_cnt == 7)
			{
				clear_cnt += 1;
				tap_ok = false;
			}			
			else if (tap_ok && num == 6 && lamp_cnt == 9)
			{
				clear_cnt += 1;
				tap_ok = false;
			}

			// Every tap, scored or not, greys the button to 180/255 for 0.1 seconds.
			Popn_Input[num-1].color = new Color(180f/255f,180f/255f,180f/255f,1);
			yield return new WaitForSeconds(0.1f);
			Popn_Input[num-1].color = new Color(1,1,1,1);
	
	
	}	

	private void ClearCheck ()
	{
			// Five is the number of scoring steps, so a single missed hit fails the run.
			if (clear_cnt == 5)
			{
					St10_Font.SetActive(true);
					clear_flg = true;
					Door_Close.renderer.enabled = false;
					Door_Open.SetActive(true);
					AudioController.Play("tenkey_clear");
					for (int i = 0; i < Popn_Input.Length; i++)
					{
						Popn_Input[i].collider.enabled = false;
					
					}
			} 
			else
			{
					// Resets for a new attempt. No lamp is launched here, so the next run starts
					// from a Popn tap.
					lamp_cnt = 0;
					clear_cnt = 0;
					tap_ok = true;
					AudioController.Play("tenkey_miss");
					
			}
	}

	/// <summary>
	/// Slides the panels from their current positions toward ±200 and snaps them to ±175 once the
	/// right panel passes 174.9, then enables Door_Open's collider.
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
