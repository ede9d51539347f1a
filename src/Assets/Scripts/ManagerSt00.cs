/*
 * Runs one stage scene. GimmicAction turns gimmick taps into BtnManager screen switches. The first
 * tap on the closed door swaps in the open door and starts StageClear, which slides the two door
 * halves apart and then enables the open door's collider; a tap on the open door then calls
 * BM.StageClear. VenderUnderUp_flg is shared between GimmicAction, which sets it when the under
 * view of the vendor is shown, and BackBtnAction, which uses it to go back and then clears it.
 * Returning from an app pause asks AdManager to show an ad.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt00 : MonoBehaviour {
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
	private bool clear_flg = true;

	public GameObject Door_Open;
	public GameObject Door_Close;
	public GameObject Door_Left;
	public GameObject Door_Right;

	private bool clearop_flg;
	private bool VenderUnderUp_flg;


	private bool ispause = false;

	// Use this for initialization
	void Start () {
		StartCoroutine("_Start");
	}

	IEnumerator _Start(){
		yield return new WaitForSeconds(1.0f);
	}
	
	//会話の切り替え
	public void SerifuChange () {
	}

	//アイテム使用
	private void UseItem (string SpriteName) {
	}

	public void ItemUseFlgOff (string SpriteName) {
	}

	//UI操作
	private void GimmicAction (string GimmicName) {
		if(GimmicName == "Vendor_Under"){
			BM.BackBtnOnMouseDown("Vendor_Bottom");
			BM.UpScreen("Vendor_Under");
			VenderUnderUp_flg = true;
		}

		// The door swap happens on every tap while clear_flg is true, but the sound and the slide
		// start only while clearop_flg is false.
		if(GimmicName == "Door_Close" && clear_flg == true){
			Door_Close.SetActive(false);
			Door_Open.SetActive(true);


			if(!clearop_flg){
				AudioController.Play("open_door");
				// The loop ends once the right half passes 174.9. Because each step lerps from the
				// current position toward 200, that happens no later than the step where dtime/sec
				// reaches 1.
				StartCoroutine("StageClear",30.0f);
			}
		}

		if(GimmicName == "Door_Open"){
			AudioController.Play("open_door");
			BM.StageClear();
		}

	}

	public void TapBtnAction () {
	}

	/// <summary>
	/// Undoes the Vendor_Under step of GimmicAction by showing the bottom view again. It does
	/// nothing unless that view is up.
	/// </summary>
	public void BackBtnAction () {
		//一つ前の画面に戻っていいやつ
		if(VenderUnderUp_flg == true){
			BM.BackBtnOnMouseDown("Vendor_Under");
			BM.UpScreen("Vendor_Bottom");
			VenderUnderUp_flg = false;
		}
	}

	private void UpScreenSerifu (string Name) {
	}
	/// <summary>
	/// num indexes StageText.Data directly. Literal "¥n" sequences in the text data become real
	/// line breaks.
	/// </summary>
	private void StageTextProcessing(int num) {
			CM.CharaNameChange(StageText.Data[num].Charactor);
			CM.CharacterFaceChange(StageText.Data[num].Charactor);
			TextLabel.text = StageText.Data[num].Text.Replace("¥n","\n");
	}

	public void RedirectedOnTriggerEnter(Collider collider){
	}

	public void RedirectedOnCollisionEnter(Collision collision){

	}

	/// <summary>
	/// An ad shows only on a resume that follows a recorded pause. Repeated resume calls without a
	/// pause in between do nothing.
	/// </summary>
	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus) {
			if(!ispause){
				ispause = true;
			}
		} else {
			if(ispause){
				ispause = false;
				if(Singleton<AdManager>.Instance != null)
					Singleton<AdManager>.Instance.GoodAdShow();
			}
		}

	}
	
	/// <summary>
	/// aTime grows by half of deltaTime, so the fade lasts about 2 × sec real seconds. For example,
	/// sec = 1 takes about 2 s. cb runs once the loop ends.
	/// </summary>
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb){
		float aTime = 0;
		while(aTime < sec){
			aTime += Time.deltaTime/2.0f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);
			yield return 0;
		}
		if (cb != null)
						cb ();
		yield return 0;
	}
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb){
		float aTime = 0;
		while(aTime < sec){
			aTime += Time.deltaTime/2.0f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
			yield return 0;
		}
		if (cb != null)
						cb ();
		yield return 0;
	}

	IEnumerator StageClear(float sec){
		float dtime = 0;
		while(dtime < sec){
			dtime += Time.deltaTime/2.0f;

			// Each step covers the fraction dtime/sec of the remaining distance, so the halves
			// slow down as they near ±200.
			float x = Mathf.Lerp(Door_Right.transform.localPosition.x, 200.0f, dtime/sec);
			float xx = Mathf.Lerp(Door_Left.transform.localPosition.x, -200.0f, dtime/sec);

			Door_Right.transform.localPosition = new Vector3(x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
			Door_Left.transform.localPosition = new Vector3(xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);

			// Each step waits at least 0.01 s, and the real step length depends on frame time.
			yield return new WaitForSeconds(0.01f);

			Debug.Log("aha-n_"+x);

			// Both halves snap to ±175, and the open door's collider turns on so it can be hit.
			if(x > 174.9f){
			Door_Right.transform.localPosition = new Vector3(175.0f, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
			Door_Left.transform.localPosition = new Vector3(-175.0f, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
			Door_Open.collider.enabled = true;
			break;
			}
		}
	}
}
