/*
 * Covers the scene with the FadeBg sprite at start and fades it away, and fades it back in before
 * a scene change. Both colliders are on while the cover is visible, and they turn off only after
 * the fade-out.
 */
using UnityEngine;
using System.Collections;
using System;

public class NewFadeIn : MonoBehaviour {
	public UISprite FadeAnime;
	public GameObject Tk2dFadeCollider;
	public GameObject StageManager;

	// Use this for initialization
	
	void Awake () {
		StageManager = GameObject.Find("StageManager");
		FadeAnime    = GameObject.Find("FadeBg").GetComponent<UISprite>();
		Tk2dFadeCollider = GameObject.Find("Tk2dFadeCollider");
	}

	IEnumerator Start () {
			FadeAnime.collider2D.enabled = true;
			Tk2dFadeCollider.collider.enabled = true;
			FadeAnime.color = new Color(1f,1f,1f,1f);
			// The cover stays fully opaque for 1.5 seconds. With sec = 1 the fade then takes about
			// two seconds, because each frame adds half its delta.
			yield return new WaitForSeconds (1.5f);
			StartCoroutine(GoAlpha0(1f));
	}

	//最後にシーンファイルをチェックしておく（コマンドで指定したシーンに移動させる）
	void Fadeout (int ClearNum) {
		// 無効化されないように、新規に宣言する。
		StartCoroutine(GoAlpha255(1f,() =>{
			// SceneMove receives the same ClearNum only after the fade-in has finished.
			StageManager.SendMessage("SceneMove", ClearNum);
			return;
		}));
	}
	

	public IEnumerator GoAlpha0(float sec) {
		float aTime = 0f;
		
		while (aTime < sec){
			aTime = aTime + Time.deltaTime/2f;
			
			FadeAnime.color = new Color(FadeAnime.color.r, FadeAnime.color.g, FadeAnime.color.b, 1-aTime/sec);
			yield return 0;
		}
		yield return 0;
		
		// The final alpha is left at 1/255 rather than zero, and only then do the colliders stop
		// catching taps.
		FadeAnime.color = new Color(FadeAnime.color.r, FadeAnime.color.g, FadeAnime.color.b, 1f/255);
		FadeAnime.collider2D.enabled = false;
		Tk2dFadeCollider.collider.enabled = false;
		yield return 0;
	}	
	
	public IEnumerator GoAlpha255(float sec, Action cb) {
		float aTime = 0f;
		FadeAnime.collider2D.enabled = true;
		Tk2dFadeCollider.collider.enabled = true;
		while (aTime < sec){
			aTime = aTime + Time.deltaTime/2f;
			
			FadeAnime.color = new Color(FadeAnime.color.r, FadeAnime.color.g, FadeAnime.color.b, aTime/sec);
			yield return 0;
		}
		if(cb != null) {
			cb();
		}
		yield return 0;
	}
}
