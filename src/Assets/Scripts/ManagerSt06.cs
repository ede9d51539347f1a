/*
 * Runs one stage: an opening dialogue, zoomed views that swap in and out, a capsule opened by a
 * rightward swipe, and a five-tap button sequence that unlocks a door whose opening leads to stage
 * clear. Tapped objects are routed by name through GimmicAction to a screen swap, an item grant or
 * the sequence logic. BackBtnAction undoes whichever zoom its up flag records. InputAction and
 * InputCheck share tap_cnt and clear_cnt, and a correct sequence sets clear_flg, which the door
 * tap needs before StageClear runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ManagerSt06 : MonoBehaviour
{
	public BtnManager BM;
	public UiManager UM;
	public ItemManager IM;
	public CharacterManager CM;

	
	public GameObject ClearObj;
	public GameObject UpScreenCloseBtn;
	public GameObject BtnTap;
	public UILabel TextLabel;
	
	public TextList	StageText;
	/// <summary>
	/// Index of the next StageText entry to show; SerifuChange advances it.
	/// </summary>
	int	SerifuCnt;

	public GameObject Door_Open;
	public GameObject Door_Close;
	public GameObject Door_Left;
	public GameObject Door_Right;
	
	/// <summary>
	/// Set when the door animation starts, so further taps on the closed door don't start
	/// StageClear again.
	/// </summary>
	bool clearop_flg=false;
	bool VenderUnderUp_flg=false;
	
	bool clear_flg=false;
	bool capup_flg=false;

	public Vector2	Start_Pos;
	public Vector2	Direction_Pos;
	public Vector2	End_Pos;
	public Vector2 direction;
	
	/// <summary>
	/// Set when the capsule opens; from then on Update stops reading touches.
	/// </summary>
	bool cap_open_flg=false;
	
	
	
	public GameObject St06_Capsule;	
	public GameObject Capsule_Open;	
	public GameObject Capsule_Close;	
	
	/// <summary>
	/// Taps since the last failed attempt; the fifth tap triggers InputCheck.
	/// </summary>
	int tap_cnt=0;
	/// <summary>
	/// Number of steps of the required order matched so far.
	/// </summary>
	int clear_cnt=0;
	
	public tk2dSprite[] St06_Input;	
	public tk2dSprite st06_Mark;	
	bool ispause;
	// Use this for initialization
	void Start ()
	{
		
		StartCoroutine("_Start");
	}
	// Update is called once per frame
	void Update ()
	{
		if(cap_open_flg)
		{
			return;
		}
		
		Swipe();
	}
	
	IEnumerator _Start()
	{
		yield return new WaitForSeconds(1.0f);
		BM.TextUp("TextUp");
		BtnTap.SetActive(true);
		SerifuChange();
	}
	
	public void SerifuChange()
	{
		// Looks one entry ahead: if the next entry is the "End" marker, this is the last line, so
		// the tap button gives way to the close button. StageText.Data needs an "End" entry after
		// the last line for this lookahead to stay in range.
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
	
	void UseItem(string SpriteName)
	{

	}
	
	public void ItemUseFlgOff(string SpriteName)
	{

	}
	
	void GimmicAction(string GimmicName)
	{
		if(GimmicName=="Vendor_Under")
		{
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("Vendor_Under");
			VenderUnderUp_flg=true;
		}
		
		if(GimmicName=="Door_Close")
		{
			// The door reacts only after the sequence is solved, and only its first tap starts the
			// opening.
			if(clear_flg)
			{
				if(!clearop_flg)
				{
					AudioController.Play("open_door");
					StartCoroutine("StageClear",30.0f);
					clearop_flg=true;
				}
			}
		}
		
		if(GimmicName=="St06_Capsule")
		{
			BM.BackBtnOnMouseDown("CapBox");
			BM.UpScreen("St06_Capsule");
			capup_flg=true;
		}
		
		if(GimmicName=="Door_Open")
		{
			BM.StageClear();
		}
		
		// Taking the opened capsule grants item 1 and closes its view, clearing capup_flg so the
		// back button won't close it a second time.
		if(GimmicName=="Capsule_Open")
		{
			IM.ItemGet(1);
			St06_Capsule.SetActive(false);
			BM.BackBtnOnMouseDown("St06_Capsule");
			capup_flg=false;
		}
		
		if(GimmicName.Contains("DDR_Input_"))
		{
			int num=0;
			// Key names end in a 1-based number: DDR_Input_3 gives num 3, which is index 2 in
			// St06_Input.
			int.TryParse(GimmicName.Replace("DDR_Input_", string.Empty), out num);
			
			tap_cnt++;
			AudioController.Play("btn_tenkey");
			// InputAction runs at once up to its first yield, so clear_cnt is already updated when
			// InputCheck starts on the fifth tap.
			StartCoroutine("InputAction",num-1);
			
			if(tap_cnt==5)
			{
				StartCoroutine("InputCheck");
			}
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
		
		if(capup_flg)
		{
			BM.BackBtnOnMouseDown("St06_Capsule");
			BM.UpScreen("CapBox");
			capup_flg=false;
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
	        // ispause limits each pause and resume pair to at most one ad, which is shown on
	        // resume and only if the AdManager singleton exists.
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
	/// Fades alpha from 1 toward 0, then runs cb if one is given. aTime grows by half the frame
	/// time, so the fade lasts about twice sec: sec 1 takes about 2 seconds.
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
	/// Raises alpha from 0 toward 1 over about twice sec, then runs cb.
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
	
	void Swipe()
	{
		// A gesture is tracked only while each touch event's ray hits a collider tagged "Touch";
		// events elsewhere are ignored, so a gesture that ends off that area is never checked.
		if (Input.touchCount == 1)
		{
				Touch	aTouch = Input.GetTouch (0);

				Ray			aRay	= Camera.main.ScreenPointToRay(aTouch.position);
				RaycastHit	aHit ;

				if(Physics.Raycast(aRay , out aHit , float.PositiveInfinity))
				{

					if(aHit.collider.tag=="Touch")
					{
						switch (aTouch.phase)
						{
					    	case TouchPhase.Began:
								Start_Pos=aTouch.position;
					    		break;
							case TouchPhase.Moved:
								
								// Updated only on Moved, so at Ended it holds the offset seen at
								// the last Moved event.
								Direction_Pos=aTouch.position-Start_Pos;
								
								break;
					    	case TouchPhase.Ended:

							End_Pos=aTouch.position;
							SwipeCheck();
							
					    		break;
						}
					}
				}
		}
		
	}

	
	void SwipeCheck()
	{
		// Uses the dominant axis of the drag. For (50, -10) |x| is larger and x is positive, so it
		// is a right flick, code 3. When both magnitudes are equal, no movement included, neither
		// branch matches and nothing happens.
		if(Mathf.Abs(Direction_Pos.y) < Mathf.Abs(Direction_Pos.x))
		{
			if(0 < Direction_Pos.x)
			{
				Debug.Log("Flick : Right");
				SwipeAction(3);
				
			}
			else
			{
				Debug.Log("Flick : Left");
				SwipeAction(4);
				
				
			}
		}
		else if(Mathf.Abs(Direction_Pos.x) < Mathf.Abs(Direction_Pos.y))
		{
			if(0 < Direction_Pos.y)
			{
				 Debug.Log("Flick : Up");
				 SwipeAction(1);

			}
			else
			{
				 Debug.Log("Flick : Down");
				 SwipeAction(2);
				
			}
		}		
		
	}
	
	void SwipeAction(int num)
	{
		// Only a right flick acts here: it shows the open capsule and stops swipe reading.
		if(num==3)
		{
					cap_open_flg=true;
		Capsule_Open.SetActive(true);
		
		Capsule_Close.SetActive(false);
			
		}
		
	}
	
	IEnumerator InputAction(int num)
	{
		// clear_cnt advances only when the tapped index is the next one in the order 2, 0, 3, 1,
		// 3. A wrong tap doesn't reset it, but because there are exactly five taps, any wrong tap
		// leaves it below 5.
		if(clear_cnt==0)
		{
			if(num==2)
			{
				clear_cnt+=1;
			}
		}
		else if(clear_cnt==1)
		{
			if(num==0)
			{
				clear_cnt+=1;
			}
		}
		else if(clear_cnt==2)
		{
			if(num==3)
			{
				clear_cnt+=1;
			}
		}
		else if(clear_cnt==3)
		{
			if(num==1)
			{
				clear_cnt+=1;
			}
		}
		else if(clear_cnt==4)
		{
			if(num==3)
			{
				clear_cnt+=1;
			}
		}	
		
		// Flashes the tapped button grey for 0.3 s.
		St06_Input[num].color=new Color(180f/255f,180f/255f,180f/255f,255f/255f);
		yield return new WaitForSeconds(0.3f);
		St06_Input[num].color=new Color(255f/255f,255f/255f,255f/255f,255f/255f);

		
		
	}	
	
	IEnumerator InputCheck()
	{
		// Success closes the input view, shows the mark and the open door, sets clear_flg and
		// disables the four buttons.
		if(clear_cnt==5)
		{


			
			BM.BackBtnOnMouseDown("DDR");
			BM.UpScreen("Popn");
			
			AudioController.Stop("up_default");
			AudioController.Play("tenkey_clear");
			st06_Mark.renderer.enabled=true;
			clear_flg=true;
			Door_Close.renderer.enabled=false;
			Door_Open.SetActive(true);
			
			for(int i=0;i<4;i++)
			{
				St06_Input[i].collider.enabled=false;
			}
			

		}
		else
		{
			// On failure the counters reset at once. The buttons are locked, greyed after one
			// second with the miss sound, and restored one second later.
			tap_cnt=0;
			clear_cnt=0;

			for(int i=0;i<4;i++)
			{
				St06_Input[i].collider.enabled=false;
			}
			
			yield return new WaitForSeconds(1.0f);
			AudioController.Play("tenkey_miss");
			
			for(int i=0;i<4;i++)
			{
				St06_Input[i].collider.enabled=false;
				St06_Input[i].color=new Color(180f/255f,180f/255f,180f/255f,255f/255f);
			}

 

			yield return new WaitForSeconds(1.0f);

			for(int i=0;i<4;i++)
			{
				St06_Input[i].collider.enabled=true;
				St06_Input[i].color=new Color(255f/255f,255f/255f,255f/255f,255f/255f);
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Slides the door halves outward, each step lerping from the current x toward ±200 by
	/// dtime/sec. When the right half passes 174.9, both halves snap to ±175 and Door_Open's
	/// collider is enabled, so a tap on it calls BM.StageClear. The cutoff is reached no later than
	/// when t nears 1.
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
