/*
 * Moves between scenes using the stage number parsed from the scene name, and records cleared
 * stages in PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// ステージのシーン移動とクリアの記録
/// </summary>
public class StageManager : MonoBehaviour {
	int StageNum;

	void Awake () {
		StageNum = int.Parse(Application.loadedLevelName.Substring(2));
	}

	// 1:リトライ 2:次のステージ 3:ステージ選択 5:タイトル
	public void SceneMove(int num) {
		switch (num) {
		case 1: Application.LoadLevel("st" + StageNum.ToString("00")); break;
		// From scene st07 (StageNum 7), this loads st08.
		case 2: Application.LoadLevel("st" + (StageNum + 1).ToString("00")); break;
		case 3: Application.LoadLevel("StageSelect"); break;
		case 5: Application.LoadLevel("Title"); break;
		}
	}

	// クリアしたステージを記録
	public void StageSave() {
		PlayerPrefs.SetString("stage_" + StageNum, "clear");
	}
}
