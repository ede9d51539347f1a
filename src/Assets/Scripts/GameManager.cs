using UnityEngine;

/// <summary>
/// ゲーム全体の制御
/// </summary>
public class GameManager : MonoBehaviour {
    public TestFlg Test;
    // Use this for initialization
    void Start () {

		Test |= TestFlg.UnnkoFlg;
		// A HasFlag check on two combined flags is true only when both bits are set. DoorTapFlg
		// may not be set yet at this point.
		if(Test.HasFlag(TestFlg.DoorTapFlg|TestFlg.UnnkoFlg) == false) {
			Debug.Log("aaaaaaaaaa");
		}
        
		Test |= TestFlg.DoorTapFlg; 
        Debug.Log("aaaaaaaaaa" + Test);

    }

    // Update is called once per frame
    void Update () {
	
	}
}
