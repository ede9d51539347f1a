/*
 * Runs the title screen. Start shows the ActPackage panel if it allows, plays the BGM, reads the
 * review URL and review count from PlayerPrefs and builds the mail subject. Each button plays a
 * tap sound, then loads a scene, opens the store link or fades FadeBg in before loading st26.
 * OnCloseBtn turns FadeBg's collider off, and GoCollection turns it on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleManager : MonoBehaviour {

	public ActPackage actpackage;
	public string subject;


	//ストアURL
	private string StorURL;
	private string AsobiURL;


	public GameObject ReviewPopUpObj;
	private int ReviewDispNum;
	public UISprite FadeBg;
	public string email = "None";

	private void Awake() {
	}


	private void Start(){
		//もしActPackageがあったら表示
		if(actpackage.EnableDisplay()){
			actpackage.Display();
		}

		AudioController.PlayMusic("main_bgm");

		ReviewDispNum = PlayerPrefs.GetInt ("reviewdisp",0);
		StorURL = PlayerPrefs.GetString("reviewurl","http://bit.ly/1wecbay");
		email = "support@game.example";
		subject="Room West：不具合報告";
		// EscapeURL writes spaces as "+", which mail clients would show as is, so they become %20.
		// The suffix is added after escaping.
		subject = WWW.EscapeURL(subject).Replace("+","%20");
		subject += "ver104";
	}


	public void OnCloseBtn (){
		//決定音
		AudioController.Play("btn_tap");

		FadeBg.collider2D.enabled = false;
		actpackage.Close();
	}



	//ゲームを始める
	public void GoStart() {
		//決定音
		AudioController.Play("btn_tap");

		Application.LoadLevel("Opening");
	}

	//ステージ選択に行く
	public void GoSelect() {
		//決定音
		AudioController.Play("btn_tap");

		Application.LoadLevel ("StageSelect");
	}

	public void GoReview(){
		//決定音
		AudioController.Play("btn_tap");

		Review("Review");
	}

	public void GoCollection(){
		//決定音
		AudioController.Play("btn_tap");

		// The overlay catches taps while it fades in.
		FadeBg.collider2D.enabled = true;
		StartCoroutine(GoAlpha255(FadeBg, 1f));
	}

	//ミニゲームに行く
	public void GoMiniGame() {
		//決定音
		AudioController.Play("btn_tap");
	}

	//ストアのレビューにリンク
	private void Review(string menu){
		// Both review branches open StorURL. The first visit also stores ReviewFin = 1.
		switch(menu){
		case "Review":
			//レビューを1回以上していたら、ストアだけ開く
			if (PlayerPrefs.GetInt ("ReviewFin") != 1) {
				//まだレビューしていなかったら、リンクを開いて、リターンしない
				PlayerPrefs.SetInt ("ReviewFin", 1);
				Application.OpenURL (StorURL);
			} else if (PlayerPrefs.GetInt ("ReviewFin") == 1) {
				Application.OpenURL (StorURL);
			}
			break;

		case "Report":
			Application.OpenURL("mailto:" + email + "?subject=" + subject);
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// With deltaTime halved, the fade lasts about 2 × sec seconds, so sec = 1 takes about 2 s
	/// before st26 loads.
	/// </summary>
	public IEnumerator GoAlpha255(UISprite sprite, float sec){
		float aTime = 0;
		while(aTime < sec){
			aTime += Time.deltaTime/2.0f;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
			yield return 0;
		}
		Application.LoadLevel ("st26");
		yield return 0;
	}
}
