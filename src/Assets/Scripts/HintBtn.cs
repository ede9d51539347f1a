using UnityEngine;

/// <summary>
/// Holds a stage number; HintView has an empty body.
/// </summary>
public class HintBtn : MonoBehaviour {
	public int StageNo;
	// Use this for initialization
	void Start () {
		
	}

	void HintView () {
	}		

}
