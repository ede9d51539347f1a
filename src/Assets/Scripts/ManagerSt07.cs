/*
 * Runs a stage in which a crane-game prize, two combinable items and a five-digit keypad lead to
 * the door. Update polls the minigame's prize name until the bear is won, then updates the scene
 * and shows a dialogue line, once. UseItem steps each item through raised and in-use flags, and
 * GimmicAction reads those flags to combine bear and vinyl into item 3. GimmicAction also swaps
 * screens and feeds keypad taps into the tk_num slots that InputCheck compares. A correct code
 * sets clear_flg, which the door tap needs before StageClear slides the door open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ManagerSt07 : MonoBehaviour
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
	
	public TextList	StageText;
	int	SerifuCnt;

	public GameObject Door_Open;
	public GameObject Door_Close;
	public GameObject Door_Left;
	public GameObject Door_Right;
	
	bool clearop_flg=false;
	bool VenderUnderUp_flg=false;
	

	
	bool clear_flg=false;
	
	/// <summary>
	/// Bear selection state stepped by UseItem; either flag counts as selected when combining.
	/// </summary>
	bool bear_useflg=false;
	bool bear_upflg=false;
	
	bool vini_useflg=false;
	bool vini_upflg=false;
	
	public tk2dSprite Mouth_Top;
	public tk2dSprite Item1;
	public tk2dSprite Bear_Dummy;
	public tk2dSprite Vinyl_Up;
	
	public GameObject St07_Mark;
	
	public tk2dSprite[] Tk_Num;
	public tk2dSprite[] Tk_Input;
	public tk2dSprite[] Tk_InputNum;
	/// <summary>
	/// Key index held by each display slot. A cleared slot also holds 0, so the slot's renderer,
	/// not this value, shows whether it is filled.
	/// </summary>
	public int[] tk_num=new int[5];
	
	/// <summary>
	/// Set once the bear prize has been handled; after that Update returns at once.
	/// </summary>
	bool st07_bear_getflg=false;
	bool vinyl_up_flg=false;
	
	public tk2dSprite St07_Dummy;
	bool ispause;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine("_Start");
	}
	// Update is called once per frame
	void Update ()
	{
		if(st07_bear_getflg)
		{
			return;
		}
		
		if(MiM.CD.get_prize_name=="st07_bear")
		{
			Mouth_Top.SetSprite("up02_top_02");
			St07_Dummy.renderer.enabled=false;
			MyExtention.SetActive(Item1,true);
			st07_bear_getflg=true;
			BM.BackBtnOnMouseDown("CraneGame");
			BM.TextUp("TextUp");
			UpScreenCloseBtn.SetActive(true);
			StageTextProcessing( 0 );
		}
		
	}
	
	IEnumerator _Start()
	{
		yield return new WaitForSeconds(1.0f);
	}
	
	public void SerifuChange()
	{
		// The "End" lookahead needs an "End" entry after the last line; on the last line the tap
		// button gives way to the close button.
		if(StageText.Data[SerifuCnt+1].Charactor=="End")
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
	
	/// <summary>
	/// Successive calls step an item from none, to raised, to raised and in use, and back to none.
	/// Three bear calls give up, then up plus use, then both cleared. The flags set only use in no
	/// state here, so that case matches no branch.
	/// </summary>
	void UseItem(string SpriteName)
	{
		if(SpriteName=="st07_bear")
		{
			if(!bear_useflg && !bear_upflg)
			{
				bear_upflg=true;
			}
			else if(!bear_useflg && bear_upflg)
			{
				bear_useflg=true;
			}
			else if(bear_useflg && bear_upflg)
			{
				bear_useflg=false;
				bear_upflg=false;
			}
		}
		
		if(SpriteName=="st07_vinyl")
		{
			if(!vini_useflg && !vini_upflg)
			{
				vini_upflg=true;
			}
			else if(!vini_useflg && vini_upflg)
			{
				vini_useflg=true;
			}
			else if(vini_useflg && vini_upflg)
			{
				vini_useflg=false;
				vini_upflg=false;
			}
		}
	}
	
	public void ItemUseFlgOff(string SpriteName)
	{

	}
	
	void GimmicAction(string GimmicName)
	{
		switch(GimmicName)
		{
		case "Vendor_Under":
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("Vendor_Under");
			VenderUnderUp_flg=true;
		break;
		
		case "Door_Close":
			if(clear_flg)
			{
				if(!clearop_flg)
				{
					AudioController.Play("open_door");
					StartCoroutine("StageClear",30.0f);
					clearop_flg=true;
				}
			}
		break;

		case "Door_Open":
			BM.StageClear();
		break;		
		
		}
		
		if(GimmicName=="Item1")
		{
			// Sets the mouth to up02_top_01, the counterpart of the _02 sprite set when the bear
			// was won.
			Mouth_Top.SetSprite("up02_top_01");
		}
		
		if(GimmicName=="St07_Mark")
		{
			// Combining works in either order, the mark tapped with the bear selected or the
			// raised bear tapped with the vinyl selected. Both clear the selections of both items,
			// grant item 3 and show the combined view.
			if(bear_useflg || bear_upflg)
			{
				IM.UseItemViewDisable( "st07_bear" );
				IM.UseItemViewDisable( "st07_vinyl" );
				AudioController.Play("st07_vini");
				bear_useflg=false;
				bear_upflg=false;
				vini_useflg=false;
				vini_upflg=false;
				IM.ItemGet( 3 );
				BM.BackBtnOnMouseDown("st07_vinyl");
				BM.UpScreen("st07_bearvinyl");
			}

		
		}
		
		if(GimmicName=="Bear_Up")
		{
			if(vini_useflg || vini_upflg)
			{
				IM.UseItemViewDisable( "st07_vinyl" );
				IM.UseItemViewDisable( "st07_bear" );
				AudioController.Play("st07_vini");
				vini_useflg=false;
				vini_upflg=false;
				bear_useflg=false;
				bear_upflg=false;
				IM.ItemGet( 3 );
				BM.BackBtnOnMouseDown("st07_bear");
				BM.UpScreen("st07_bearvinyl");
			}

		
		}		
		
		if(GimmicName=="Vinyl_Up")
		{
			BM.BackBtnOnMouseDown("st07_bearvinyl");
			BM.UpScreen("Vinyl_Up");
			vinyl_up_flg=true;
		}
		
		
		if(GimmicName.Contains("Tk_Input_"))
		{
			int num=0;
			// Tk_Input_2 stores index 1; the suffix is 1-based.
			int.TryParse(GimmicName.Replace("Tk_Input_", string.Empty), out num);
			AudioController.Play("btn_tenkey");
			InputChange(num-1);
		}
		
		if(GimmicName=="Tk_InputClear")
		{
			AudioController.Play("btn_tenkey");
			InputClear();
		}
		
		if(GimmicName=="Tk_InputOK")
		{
				
			
			InputCheck();
		}
	}
	
	public void TapBtnAction()
	{
		
	}
	
	public void BackBtnAction()
	{
		if(VenderUnderUp_flg)
		{
			BM.BackBtnOnMouseDown("Vendor_Under");
			BM.UpScreen("Vendor_Bottom");
			VenderUnderUp_flg=false;
		}
		
		// Closes the zoomed vinyl and returns to the combined view.
		if(vinyl_up_flg)
		{
			BM.BackBtnOnMouseDown("Vinyl_Up");
			BM.UpScreen("st07_bearvinyl");
			vinyl_up_flg=false;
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
		
		TextLabel.text=StageText.Data[num].Text.Replace("¥n","\n");
	}	
		
		
		
		
	
	public void RedirectedOnTriggerEnter(Collider collider)
	{
	}	
	
	public void RedirectedOnCollisionEnter(Collision collision)
	{
	}	

	void OnApplicationPause(bool pauseStatus)
	{
	    if(pauseStatus)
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
	            // On resume after a pause, shows at most one ad, and only if the AdManager
	            // singleton exists.
	            ispause = false;

				if (Singleton<AdManager>.Instance != null)
				{
					Singleton<AdManager>.Instance.GoodAdShow();
				}
	        }
	    }
	}
	
	/// <summary>
	/// Fades alpha toward 0 over about twice sec, since time advances by half the frame time, then
	/// runs cb if given.
	/// </summary>
	public IEnumerator	GoAlpha0(tk2dSprite sprite , float sec , Action cb )
	{
		var aTime = 0f;
		while(aTime < sec) {
			aTime += Time.deltaTime / 2.0f ;
			sprite.color = new Color(sprite.color.r ,sprite.color.g ,sprite.color.b , (1 - aTime / sec));
			yield return (0);
		}

		if(cb != null){
			cb ();
		}


		yield return (0);
		
	}	
	
	/// <summary>
	/// Raises alpha toward 1 over about twice sec, then runs cb if given.
	/// </summary>
	public IEnumerator	GoAlpha255(tk2dSprite sprite , float sec , Action cb )
	{
		var aTime = 0f;
		while(aTime < sec) {
			aTime += Time.deltaTime / 2.0f ;
			sprite.color = new Color(sprite.color.r ,sprite.color.g ,sprite.color.b , (aTime / sec) );
			yield return (0);
		}

		if(cb != null){
			cb();
		}

		
		
		yield return (0);
		
	}	
	
	/// <summary>
	/// Puts the key into the first empty slot of the five, copying the key's sprite name onto the
	/// slot and saving its index. Once all five are shown, more keys are ignored until InputClear.
	/// </summary>
	void InputChange(int num)
	{
		string namae;

		if(!Tk_Num[0].renderer.enabled)
		{
			namae=Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[0].renderer.enabled=true;
			Tk_Num[0].SetSprite(namae);
			tk_num[0]=num;
		}
		else if(!Tk_Num[1].renderer.enabled)
		{
			namae=Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[1].renderer.enabled=true;
			Tk_Num[1].SetSprite(namae);
			tk_num[1]=num;
		}
		else if(!Tk_Num[2].renderer.enabled)
		{
			namae=Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[2].renderer.enabled=true;
			Tk_Num[2].SetSprite(namae);
			tk_num[2]=num;
		}
		else if(!Tk_Num[3].renderer.enabled)
		{
			namae=Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[3].renderer.enabled=true;
			Tk_Num[3].SetSprite(namae);
			tk_num[3]=num;
		}
		else if(!Tk_Num[4].renderer.enabled)
		{
			namae=Tk_InputNum[num].GetCurrentSpriteDef().name;
			Tk_Num[4].renderer.enabled=true;
			Tk_Num[4].SetSprite(namae);
			tk_num[4]=num;
		}
		
	}
	
	void InputCheck()
	{
		// The required stored indexes are 1, 3, 8, 0, 0, that is keys Tk_Input_2, 4, 9, 1, 1. The
		// fifth-slot check matters because cleared slots also hold 0, so entering only the first
		// three keys would otherwise match.
		if(tk_num[0]==1 && tk_num[1]==3 && tk_num[2]==8 && tk_num[3]==0 && tk_num[4]==0 && Tk_Num[4].renderer.enabled)
		{

			// Success locks all twelve keys, sets clear_flg, shows the open door and closes the
			// keypad view.
			for(int i=0;i<12;i++)
			{
				Tk_Input[i].collider.enabled=false;
			}
			
			AudioController.Play("tenkey_clear");
			clear_flg=true;
			Door_Close.renderer.enabled=false;
			Door_Open.SetActive(true);
			
			BM.BackBtnOnMouseDown("St07_Change");
		}
		else
		{
			
			// A wrong code only plays the miss sound; the entered digits stay until cleared.
			AudioController.Play("tenkey_miss");
			
		}
		
	}
	
	void InputClear()
	{
		// Empties all five slots, so the next key goes into slot 0.
		for(int i=0;i<5;i++)
		{
			tk_num[i]=0;
			Tk_Num[i].renderer.enabled=false;
		}

		
	}
	
	/// <summary>
	/// Same door slide as in stage 6: lerp toward ±200, snap to ±175 once the right half passes
	/// 174.9, then enable Door_Open's collider for the clearing tap.
	/// </summary>
	IEnumerator StageClear(float sec)
	{
		var dtime = 0f;
		
		while(dtime < sec)
		{
			dtime+=Time.deltaTime /2.0f ;

		float x = Mathf.Lerp(Door_Right.transform.localPosition.x,200f,dtime / sec);
		float xx = Mathf.Lerp(Door_Left.transform.localPosition.x,-200f,dtime / sec);
		Door_Right.transform.localPosition=new Vector3(x,Door_Right.transform.localPosition.y,Door_Right.transform.localPosition.z);
		Door_Left.transform.localPosition=new Vector3(xx,Door_Left.transform.localPosition.y,Door_Left.transform.localPosition.z);
		yield return new WaitForSeconds(0.01f);
		Debug.Log("aha-n_"+x);

		
		if(x>174.9f)
		{
			Door_Right.transform.localPosition=new Vector3(175f,Door_Right.transform.localPosition.y,Door_Right.transform.localPosition.z);
			Door_Left.transform.localPosition=new Vector3(-175f,Door_Left.transform.localPosition.y,Door_Left.transform.localPosition.z);
			Door_Open.collider.enabled=true;
			break;
		}
		
		
		}
	}		
	
}
