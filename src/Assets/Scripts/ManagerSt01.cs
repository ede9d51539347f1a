/*
 * Runs the first puzzle stage, waiting one second before opening the dialogue box and stepping
 * through StageText one line per SerifuChange call. GimmicAction reacts to named tap targets: it
 * counts red and blue roll taps, hands over the key from the capsule and closes tutorial panels.
 * UseItem cycles the key's selection state, and using the key on Door_Close starts StageClear,
 * which slides the door halves apart and enables Door_Open so that a further tap ends the stage
 * through BM. Flags shared with BackBtnAction decide what the back button restores, and resuming
 * after a pause asks AdManager for an ad.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using UnityEngine;

public class ManagerSt01 : MonoBehaviour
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

	public tk2dSprite St01_Mark;

	//アニメーションに必要な条件
	public GameObject Capsule_Water;

	/// <summary>
	/// Set when the Vendor_Under tap opens the close-up, so that BackBtnAction knows to switch back
	/// to the Vendor_Bottom view.
	/// </summary>
	private bool VenderUnderUp_flg = false;
	private bool clear_flg = false;

	/// <summary>
	/// Counts Roll_Red taps up to 3, and roll_flg latches on the tap after that so no further taps
	/// are counted.
	/// </summary>
	private int roll_cnt = 0;
	private bool roll_flg = false;

	/// <summary>
	/// Key selection state driven by UseItem; Door_Close accepts the key when either flag is set.
	/// </summary>
	private bool key_useflg = false;
	private bool key_upflg = false;
	/// <summary>
	/// Roll_Blue tap count, which BackBtnAction checks and resets once it reaches 5.
	/// </summary>
	private int blue_cnt = 0;

	public GameObject Tuto_01, Tuto_02, Tuto_03, Tuto_04;

	public tk2dSprite collection_prize;


	/// <summary>
	/// Records that a pause was seen, so only a resume that follows a pause triggers the ad.
	/// </summary>
	private bool ispause=false;

	void Start()
	{
		StartCoroutine("_Start");
	}
	private IEnumerator _Start()
	{
		// The default "non" leaves the prize as set up in the scene when the key is missing; only
		// the stored value "get" swaps it to a red, full-scale coin.
		if (PlayerPrefs.GetString("collection_2", "non") == "get")
		{
			collection_prize.SetSprite("tool_coin_red");
			collection_prize.color = new Color(1,0,0);
			collection_prize.transform.localScale = new Vector3(1f,1f,1f);
		}
		// After this delay SerifuChange shows entry 0 and leaves SerifuCnt at 1.
		yield return new WaitForSeconds(1f);
		BM.TextUp("TextUp");
		BtnTap.SetActive(true);
		SerifuChange();
	}
	/// <summary>
	/// Shows the current entry and then advances SerifuCnt. It reads the entry after the current
	/// one, so StageText must hold a following entry. When that entry's Charactor is End, the
	/// current line is the last one: the tap button hides and the close button shows. Example: with
	/// entries 0 and 1 and End at 2, the second call shows entry 1 and switches to the close
	/// button.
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
	/// Each key tap moves one step through none, then up, then up plus use, then back to none;
	/// other sprite names are ignored.
	/// </summary>
	private void UseItem(string SpriteName)
	{
		if(SpriteName == "st00_key")
		{
			if(!key_useflg && !key_upflg)
			{
				key_upflg = true;
			}
			else if(!key_useflg && key_upflg)
			{
				key_useflg = true;
			}
			else if(key_useflg && key_upflg)
			{
				key_useflg = false;
				key_upflg = false;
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
			// Either flag is enough, so a key selected once opens the door; the key is consumed
			// and both flags are cleared.
			if(key_useflg || key_upflg)
			{
				AudioController.Play("use_key");
				AudioController.Play("open_door");
				IM.UseItemViewDisable("st00_key");
				key_useflg = false;
				key_upflg = false;
				Door_Close.SetActive(false);
				Door_Open.SetActive(true);
				StartCoroutine("StageClear", 30f);
				St01_Mark.renderer.enabled = false;
			}
			//collider enabled関数内にて
		}

		if(GimmicName == "Door_Open")
		{
			AudioController.Play("open_door");
			// Nothing latches here, so every tap on the open door calls BM.StageClear.
			BM.StageClear();
		}

		if(GimmicName == "Roll_Blue")
		{
			blue_cnt++;
		}
		if(GimmicName == "Capsule_Water")
		{
			IM.ItemGet(1);
			Capsule_Water.SetActive(false);
			BM.BackBtnOnMouseDown("Capsule");
			BM.UpScreen("st00_key");
		}
		
		// Taps 1 to 3 raise roll_cnt to 3. The fourth tap finds 3, latches roll_flg and sets
		// BM.st01_cap, and later taps are skipped.
		if(GimmicName == "Roll_Red" && !roll_flg)
		{
			if(roll_cnt == 3)
			{
				roll_flg = true;
				BM.st01_cap = true;
			}
			else
			{
				roll_cnt ++;
			}
		}
		if(GimmicName == "btn_tuto1")
		{
			Tuto_01.SetActive(false);
		}
		if(GimmicName == "btn_tuto2")
		{
			Tuto_02.SetActive(false);
		}
		if(GimmicName == "btn_tuto3")
		{
			// The third tutorial button closes both of the remaining panels.
			Tuto_03.SetActive(false);
			Tuto_04.SetActive(false);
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
		// After five or more blue taps, the next back press reopens the dialogue on fixed entry 4
		// and restarts the count.
		if(blue_cnt >= 5)
		{
			BM.TextUp("TextUp");
			UpScreenCloseBtn.SetActive(true);
			StageTextProcessing(4);
			blue_cnt = 0;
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
		// Scenario text marks line breaks as a yen sign followed by n, and these become real
		// newlines for the label.
		TextLabel.text = (StageText.Data[num].Text).Replace("¥n","\n");
	}
	
	public void RedirectedOnTriggerEnter(Collider collider)
	{
	}
	
	public void RedirectedOnCollisionEnter(Collision collision)
	{
	}

	/// <summary>
	/// The ad is shown only on a resume that follows a recorded pause, and only when an AdManager
	/// instance exists.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {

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
	
//---------------------------------------------------------------
//---------------------------------------------------------------

	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, Action cb)
	{
		float aTime = 0;
		while(aTime < sec)
		{
			// Only half the frame time is added each frame, so the fade from alpha 1 to 0 takes
			// about twice sec: with sec = 1 it lasts roughly 2 seconds. The callback runs once,
			// after the loop.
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
			aTime += Time.deltaTime/2;
			// Uses the same timing as GoAlpha0, but alpha rises from 0 toward 1.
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
	/// Moves Door_Right toward x 200 and Door_Left toward x -200. Each step lerps from the current
	/// position by a fraction dtime/sec that keeps growing, so the doors ease open. dtime gains
	/// half the last frame time per step, so with sec = 30 the fraction stays small for many steps.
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
			// The right door passes 174.9 before it reaches 200. Both halves then snap to plus and
			// minus 175, and Door_Open becomes tappable.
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
