/*
 * Shows the stage-clear panel when this object is tapped. Awake reads the stage number and finds
 * the panel pieces under ToolBar. OnMouseDown reveals the clear view, switches the ads, asks
 * StageManager to save and logs the clear to the server. GoAlpha0 and GoAlpha255 are sprite fade
 * helpers.
 */
using UnityEngine;
using System.Collections;

public class ClearObj : MonoBehaviour {
	//クリアー表示をさせるオブジェクト
	private GameObject     JointObj;
	private GameObject     ToolBar;
	private GameObject     StageManager;
	private GameObject     Clear;
	private GameObject     GameOver;
	private GameObject     btn_next;
	private int StageNum;
	void Awake () {
		// Substring(2) drops the first two characters, so a scene named like "xx07" gives 7; if
		// the rest is not an integer, int.Parse throws.
		StageNum = int.Parse(Application.loadedLevelName.Substring(2));

		StageManager   = GameObject.Find ("StageManager");
		ToolBar        = GameObject.Find("ToolBar");

		JointObj       = ToolBar.transform.Find("JointAnchor").gameObject;
		Clear          = JointObj.transform.Find("JointTopBase/Clear").gameObject;
		GameOver       = JointObj.transform.Find("JointTopBase/GameOver").gameObject;
		btn_next       = JointObj.transform.Find("JointBottomBase/btn_next").gameObject;
	}

	/// <summary>
	/// Unity lets OnMouseDown run as a coroutine. The panel, the ads and the save all happen before
	/// the final wait for the server log.
	/// </summary>
	IEnumerator OnMouseDown (){
        AudioController.Play("stage_clear");
		JointObj.SetActive (true);
		Clear.SetActive (true);
		GameOver.SetActive (false);

		// The rectangle ad appears only when the stored "adenable" string is exactly "adon"; the
		// banner and menu icon are hidden either way.
		if(PlayerPrefs.GetString("adenable") == "adon") {
		    Singleton<AdManager>.Instance.RectangleShow(string.Empty);
		}
        Singleton<AdManager>.Instance.NendBannerHide(string.Empty);
        Singleton<AdManager>.Instance.IconHide(new string[1]{"メニューアイコン"});

		StageManager.SendMessage("StageSave");

		yield return StartCoroutine(ActTransmission.DataTransmission.LogToServer(false, new ActTransmission.PostData("clearstage",StageNum)));
	}

	/// <summary>
	/// Unity calls this every frame the pointer is over the collider. It repeats the panel and ad
	/// changes and also hides the next button, but does not save or log.
	/// </summary>
	public void OnMouseOver() {
		JointObj.SetActive (true);
		if(PlayerPrefs.GetString("adenable") == "adon") {
		    Singleton<AdManager>.Instance.RectangleShow(string.Empty);
		}
        Singleton<AdManager>.Instance.NendBannerHide(string.Empty);
        Singleton<AdManager>.Instance.IconHide(new string[1]{"メニューアイコン"});
		btn_next.SetActive (false);
	}

	 
	//アルファを徐々に下げ、クリアー表示をフェードアウトさせる演出
	public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb) {
		float aTime = 0f;
		// With sec = 1, alpha falls from 1 to 0 over about two seconds, since each frame adds half
		// its delta; RGB is kept.
		while (aTime < sec){
			aTime = aTime + Time.deltaTime/2f;
			
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1-aTime/sec);
			yield return 0;
		}

		if(cb != null) {
			cb();
		}
		
		yield return 0;
	}

	//アルファを徐々に上げ、クリアー表示をフェードインさせる演出
	public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb) {
		float aTime = 0f;
		// Same timing as GoAlpha0, with alpha rising from 0 to 1 instead.
		while (aTime < sec){
			aTime = aTime + Time.deltaTime/2f;
			
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
			yield return 0;
		}

		if(cb != null) {
			cb();
		}
		
		yield return 0;
	}
}
