/*
 * Reacts to the stage door. Flg records whether the stage condition is met, and DoorMove either
 * opens the door or shows a character face and asks BtnManager for the dialogue screen.
 */
using UnityEngine;
using System.Collections;

public class Door : MonoBehaviour {

	GameObject Manager;
	GameObject BtnManager;
	GameObject ClearObj;
	CharacterManager CM;
	bool ClearFlg;
	public tk2dSprite DoorSprite;
	int StageNo;

	//扉のタップを管理
	void Start () {
		// The stage number is the scene name after its first two characters, the same parse used
		// by ClearObj.
		StageNo = int.Parse(Application.loadedLevelName.Substring(2));

		Manager = GameObject.Find ("Manager");
		BtnManager = GameObject.Find ("BtnManager");
		ClearObj = GameObject.Find ("ClearObj");
		CM = GameObject.Find("CharacterManager").GetComponent<CharacterManager>();

		//扉のスプライトを取得
		DoorSprite = GameObject.Find("Door").GetComponent<tk2dSprite>();
	}

	//ClearFlgの管理
	public void Flg(bool clearstat){
		if(clearstat == false){
			ClearFlg = false;
		}
		else if(clearstat == true){
			ClearFlg = true;
		}
	}

	private IEnumerator DoorMove() { 
		if(ClearFlg){
            Singleton<SoundManager>.Instance.PlaySE("ドアが開く音");
			// Turning off the door's own collider stops another tap from replaying the opening.
			transform.collider.enabled = false;

			if (StageNo==30) {
				DoorSprite.SetSprite ("30_door_open");
			} else {
				DoorSprite.SetSprite ("2_door_open");
			}
            if(GameObject.Find("Stage/Bg2/Bg2_Wall/TenkeySS")) {
                GameObject.Find("Stage/Bg2/Bg2_Wall/TenkeySS").SetActive(false);
            }

			yield return new WaitForSeconds (0.5f);

				// ClearObj can be tapped only after this half-second delay, and that tap runs its
				// clear sequence.
				ClearObj.collider.enabled = true;
		}else if(!ClearFlg){
			CM.CharacterFaceChange("serifu_chara_bad");
			BtnManager.SendMessage("UpScreen", "SerifuUp");
		}
	}
}
