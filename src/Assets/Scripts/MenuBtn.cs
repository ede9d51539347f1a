/*
 * Leaves the current scene one second after HomeBtnGo or SelectBtnGo starts, going to Title or
 * StageSelect.
 */
using UnityEngine;
using System.Collections;

public class MenuBtn : MonoBehaviour {
	public GameObject HomeBtn;
	public GameObject SelectBtn;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator HomeBtnGo(){
		yield return new WaitForSeconds (1f);	
		menumove (true);
	}
	IEnumerator SelectBtnGo(){
		yield return new WaitForSeconds (1f);	
		menumove (false);
	}
	
	
	void menumove(bool HomeBtnflg){
		// The root object named Master is destroyed first. From the Collection scene the flag is
		// ignored and Title loads; elsewhere AdWebViewIcon first receives iconDestory.
		Destroy (GameObject.Find("/Master"));
			if (Application.loadedLevelName=="Collection") {
				Application.LoadLevel("Title");
			} else {
				GameObject.Find ("AdWebViewIcon").SendMessage("iconDestory");
				
				if (HomeBtnflg) {
					Application.LoadLevel("Title");
				} else if(!HomeBtnflg) {
					Application.LoadLevel("StageSelect");
				}
			}
		}
	
	void Gohomesean() {
		Application.LoadLevel("Title");
	}
}
