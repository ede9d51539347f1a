/*
 * Runs another puzzle stage, using the same dialogue, vendor view and door-slide flow as its
 * sibling stage. Update watches nine sprites. When only the three target ones have been
 * deactivated, it hides the enemy objects, shows a hint and stops checking; if a wrong sprite is
 * deactivated, all nine are restored. Three taps on the tacks remove a paper. Three dial gimmicks
 * each turn through four quarter-turn positions, and the code is tested after every turn. Dial
 * positions 3, 1, 2 set clear_flg and open the door, while KiraAction blinks two sparkle sprites
 * for the whole stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class ManagerSt05 : MonoBehaviour
{

    public BtnManager BM;
    public UiManager UM;
    public ItemManager IM;
    public CharacterManager CM;

    public GameObject ClearObj;
    public GameObject UpScreenCloseBtn;
    public GameObject BtnTap;

    public UILabel TextLabel;

    public TextList StageText;
    int SerifuCnt = 0;


    // ドア
    public GameObject Door_Open;
    public GameObject Door_Close;
    public GameObject Door_Left;
    public GameObject Door_Right;
    /// <summary>
    /// Stops a second tap on the closed door from starting another door slide.
    /// </summary>
    bool clearop_flg = false;

    /// <summary>
    /// Set while the lower vendor view is on the upper screen, so the back button knows to swap it
    /// back.
    /// </summary>
    bool VenderUnderUp_flg = false;

    bool clear_flg = false;

    // 自分用
    bool key_useflg = false;
    bool key_upflg = false;

    public GameObject St05_Paper;
    public GameObject St05_Paper_Dummy;

    public tk2dSprite[] St05_Tack;
    /// <summary>
    /// Counts tack taps; the paper is removed when the count reaches exactly 3.
    /// </summary>
    int tack_cnt = 0;

    public tk2dSprite[] St05_Input;
    public tk2dSprite St05_Blue_01;
    public tk2dSprite St05_Blue_02;
    public tk2dSprite St05_Blue_03;
    public tk2dSprite St05_Pink_01;
    public tk2dSprite St05_Pink_02;
    public tk2dSprite St05_Pink_03;
    public tk2dSprite St05_Green_01;
    public tk2dSprite St05_Green_02;
    public tk2dSprite St05_Green_03;

    public GameObject EnemyGreen;
    public GameObject EnemyBlue;
    public GameObject EnemyPink;

    public GameObject St05_Hint;


    /// <summary>
    /// Quarter-turn position of each dial, 0 to 3, starting at zero; element i belongs to
    /// St05_Input[i].
    /// </summary>
    int[] St05_Input_num = new int[3];

    public tk2dSprite[] kira;

    /// <summary>
    /// Set once the three targets are cleared; after that, Update returns at once for the rest of
    /// the stage.
    /// </summary>
    bool shooting_ok = false;

    // Use this for initialization
    void Start()
    {
        // KiraAction restarts itself, so the blinking lasts as long as this object runs.
        StartCoroutine ("_Start");
        StartCoroutine ("KiraAction");
    }
    
    // Update is called once per frame
    void Update()
    {

        if (shooting_ok) {
            return;
        }

        // These six sprites must stay active. If any one is deactivated, all nine are reactivated
        // and reset to the same sprite, which undoes every hit so far.
        if (!St05_Blue_01.gameObject.activeSelf || !St05_Blue_03.gameObject.activeSelf || !St05_Pink_03.gameObject.activeSelf
             || !St05_Green_01.gameObject.activeSelf || !St05_Green_02.gameObject.activeSelf || !St05_Green_03.gameObject.activeSelf)
        {
            AudioController.Play ("tenkey_miss");
            St05_Blue_01.gameObject.SetActive(true);
            St05_Blue_02.gameObject.SetActive(true);
            St05_Blue_03.gameObject.SetActive(true);
            St05_Pink_01.gameObject.SetActive(true);
            St05_Pink_02.gameObject.SetActive(true);
            St05_Pink_03.gameObject.SetActive(true);
            St05_Green_01.gameObject.SetActive(true);
            St05_Green_02.gameObject.SetActive(true);
            St05_Green_03.gameObject.SetActive(true);
            St05_Blue_01.SetSprite("up08_crara_09");
            St05_Blue_02.SetSprite("up08_crara_09");
            St05_Blue_03.SetSprite("up08_crara_09");
            St05_Pink_01.SetSprite("up08_crara_09");
            St05_Pink_02.SetSprite("up08_crara_09");
            St05_Pink_03.SetSprite("up08_crara_09");
            St05_Green_01.SetSprite("up08_crara_09");
            St05_Green_02.SetSprite("up08_crara_09");
            St05_Green_03.SetSprite("up08_crara_09");
        }
        
        // Success needs Blue_02, Pink_01 and Pink_02 all inactive. The reset above runs first, so
        // a frame where a wrong sprite was also hit leaves all nine active and fails this test.
        if(!St05_Blue_02.gameObject.activeSelf && !St05_Pink_01.gameObject.activeSelf && !St05_Pink_02.gameObject.activeSelf)
        {

            EnemyGreen.gameObject.SetActive(false);
            EnemyBlue.gameObject.SetActive(false);
            EnemyPink.gameObject.SetActive(false);
            St05_Hint.gameObject.SetActive(true);

            shooting_ok = true;

        }
    }

    private IEnumerator _Start(){

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// 吹き出し情報更新
    /// </summary>
    public void SerifuChange()
    {
        // If the next entry is "End", this is the final line: the tap button is hidden and the
        // close button shown.
        if (StageText.Data[SerifuCnt + 1].Charactor == "End")
        {
            StageTextProcessing(SerifuCnt);
            BtnTap.SetActive(false);

            UpScreenCloseBtn.SetActive (true);

        }
        else
        {
            StageTextProcessing(SerifuCnt);
        }
        SerifuCnt++;

    }

    /// <summary>
    /// アイテムボタンを押したときに反応する
    /// 押された情報が引数に飛んでくる
    /// </summary>
    /// <param name="SpriteName">Sprite name.</param>
    void UseItem(string SpriteName)
    {
    }

    /// <summary>
    /// アイテムの使用状態をリセットする
    /// </summary>
    /// <param name="SpriteName">Sprite name.</param>
    public void ItemUseFlgOff(string SpriteName)
    {
    }


    /// <summary>
    /// ギミック時のアクション
    /// </summary>
    private void GimmicAction(string GimmicName)
    {

        //  下画面　ベンダー
        if (GimmicName == "Vendor_Under")
        {

            BM.BackBtnOnMouseDown("Vendor_Bottom");
            BM.UpScreen("Vendor_Under");

            VenderUnderUp_flg = true;
        
        }

        // Works only after the dials are solved, and only once.
        if (GimmicName == "Door_Close" && clear_flg && !clearop_flg) {
            AudioController.Play ("open_door");
            StartCoroutine ("StageClear", 30.0f);
            clearop_flg = true;
        }

        if (GimmicName == "Door_Open") {
            BM.StageClear();
        }

        if (GimmicName.Contains("St05_Tack_")) {

            int number;
            int.TryParse(GimmicName.Replace("St05_Tack_", string.Empty), out number);

            // St05_Tack_N hides tack N, which is element N-1, and counts the tap.
            St05_Tack[number-1].renderer.enabled = false;

            tack_cnt++;

            // On the third counted tap, the paper and its dummy are hidden together.
            if (tack_cnt == 3) {
                // paper
                AudioController.Play("st05-13_paper");
                St05_Paper.renderer.enabled = false;
                St05_Paper_Dummy.renderer.enabled = false;
            }

        }


        if ( GimmicName.Contains("St05_Input_")) {

            int number;
            int.TryParse(GimmicName.Replace("St05_Input_", string.Empty), out number);

            AudioController.Play("btn_tenkey");

            // Turns dial N (element N-1) one step and tests the code right away, so the door opens
            // on the first tap that makes the dials read 3, 1, 2.
            InputChange(number-1);
            
            InputCheck();

        }

    }

    public void TapBtnAction()
    {
    }

    /// <summary>
    /// 戻るボタン押下時のアクション
    /// </summary>
    public void BackBtnAction()
    {
        if (VenderUnderUp_flg)
        {
            BM.BackBtnOnMouseDown("Vendor_Under");
            BM.UpScreen("Vendor_Bottom");

            VenderUnderUp_flg = false;
        }
    }

    /// <summary>
    /// 上画面のセリフ
    /// アイテムを使用したときなどのセリフ
    /// </summary>
    private void UpScreenSerifu(string Name)
    {
    }

    /// <summary>
    /// 上画面のテキストをxmlから取得して反映
    /// キャラの立ち絵も変更する
    /// </summary>
    /// <param name="num">Number.</param>
    private void StageTextProcessing(int num)
    {
        CM.CharaUpOn(StageText.Data[num].Charactor);
        CM.CharaNameChange(StageText.Data[num].Charactor);
        CM.CharacterFaceChange(StageText.Data[num].Charactor);

        // Replaces the ¥n marker in the stored text with real line breaks.
        TextLabel.text = StageText.Data[num].Text.Replace("¥n", "\n");
    }

    /// <summary>
    /// OnTriggerEnterはRedirectorから呼び出されるため
    /// 処理をここに書く
    /// </summary>
	public void RedirectedOnTriggerEnter(Collider collider){
	}
	
	/// <summary>
	/// OnCollisionEnterはRedirectorから呼び出されるため
	/// 処理をここに書く
	/// </summary>
	public void RedirectedOnCollisionEnter(Collision collision){
	}


    private bool ispause;

    void OnApplicationPause(bool pauseStatus)
    {

        // ポーズ系
        if (pauseStatus) {

            if(!ispause){
                ispause = true;
            }

            // ポーズ解除
        } else {

            // Only a resume after a recorded pause shows an ad, so there is one ad per pause and
            // resume.
            if(ispause){
                ispause = false;
                if (Singleton<AdManager>.Instance != null) {
                    Singleton<AdManager>.Instance.GoodAdShow();
                }
            }
        }
    }


    public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb)
    {
        float aTime = 0;

        while (aTime < sec)
        {
            // Adding half the frame delta makes the fade to alpha 0 last about 2 × sec seconds; cb
            // runs once the loop ends.
            aTime += Time.deltaTime /2;

            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);

            yield return 0;
        }

        if (cb != null) {
            cb ();
        }

        yield return 0;
    }

    public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb)
    {
        float aTime = 0;

        while (aTime < sec)
        {
            // Same half-speed timing, but alpha rises toward 1 before cb runs.
            aTime += Time.deltaTime /2;

            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);

            yield return 0;
        }

        if (cb != null) {
            cb ();
        }

        yield return 0;
    }




    private void InputChange(int num){

        // Positions go 0, 1, 2, 3 and then back to 0. Each of the first three taps takes 90
        // degrees off the z angle, and the fourth sets the rotation back to zero, so every four
        // taps return the dial to where it started.
        if (St05_Input_num [num] < 3) {
            St05_Input_num [num]++;
            St05_Input[num].transform.eulerAngles = new Vector3(St05_Input[num].transform.localEulerAngles.x,
                St05_Input[num].transform.localEulerAngles.y,
                St05_Input[num].transform.localEulerAngles.z - 90);
        } else {
            St05_Input_num [num] = 0;
            St05_Input[num].transform.eulerAngles = new Vector3(0,
                                                                0,
                                                                0);
        }
    }

    private void InputCheck(){

        // The code is first dial at 3, second at 1, third at 2. On a match, every dial's collider
        // is turned off so the solved positions cannot change.
        if (St05_Input_num [0] == 3 && St05_Input_num [1] == 1 && St05_Input_num [2] == 2) {
            for (int a = 0; a < St05_Input.Length; a++) {
                St05_Input[a].collider.enabled = false;
            }
            clear_flg = true;
            AudioController.Play("tenkey_clear");
            Door_Close.renderer.enabled = false;
            Door_Open.SetActive(true);
            BM.BackBtnOnMouseDown("St05_Change");
        }
    }

    private IEnumerator StageClear(float sec){
        
        float dtime = 0;
        while(dtime < sec)
        {
            // With sec 30 at 60 fps, one step adds about 0.008 to dtime, so each door moves about
            // 0.03% of its remaining distance. The loop stops at x above 174.9, snaps the doors to
            // ±175 and enables the open door's collider.
            dtime += Time.deltaTime / 2;

            float x = Mathf.Lerp(Door_Right.transform.localPosition.x, 200.0f, dtime / sec);
            float xx = Mathf.Lerp(Door_Left.transform.localPosition.x, -200.0f, dtime / sec);

            Door_Right.transform.localPosition = new Vector3(x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
            Door_Left.transform.localPosition = new Vector3(xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
            yield return new WaitForSeconds(0.01f);
            Debug.Log("aha-n_" + x);
            if (x > 174.90f)
            {
                Door_Right.transform.localPosition = new Vector3(175.0f, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
                Door_Left.transform.localPosition = new Vector3(-175.0f, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
                
                Door_Open.collider.enabled = true;
                break;
            }
        }
    }


    private IEnumerator KiraAction(){

        // Uses only elements 0 and 1 of kira; each cycle shows them for 0.5 s, then hides them for
        // 0.5 s.
        for (int i = 0; i < 2; i++) {
            kira[i].renderer.enabled = true;
        }

        yield return new WaitForSeconds(0.5f);
        
        for (int i = 0; i < 2; i++) {
            kira[i].renderer.enabled = false;
        }

        yield return new WaitForSeconds(0.5f);

        // Starting the coroutine again by name begins a fresh copy, so the blink repeats forever.
        StopCoroutine("KiraAction");
        StartCoroutine("KiraAction");
    }


}
