/*
 * Runs one puzzle stage: one second after load it starts the dialogue from StageText, then handles
 * each tapped gimmick by name in GimmicAction. Buying from the vending button costs 120 coins,
 * grants an item through SodaGet, and makes Update read the tilt sensor until the device has been
 * tipped from side to side eight times. A six-press keypad checks each press against a fixed digit
 * order in InputAction and judges the whole entry in InputCheck. A correct entry sets clear_flg,
 * which lets a tap on the closed door start the StageClear slide. Once the slide ends, the open
 * door's collider is enabled, and tapping it finishes the stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class ManagerSt04 : MonoBehaviour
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
    /// <summary>
    /// Index of the StageText entry to show next; each SerifuChange call shows it and then adds
    /// one.
    /// </summary>
    int SerifuCnt = 0;


    // ドア
    public GameObject Door_Open;
    public GameObject Door_Close;
    public GameObject Door_Left;
    public GameObject Door_Right;
    /// <summary>
    /// Set when the door slide starts, so further taps on the closed door cannot start a second
    /// StageClear coroutine.
    /// </summary>
    bool clearop_flg = false;

    /// <summary>
    /// True while the lower vendor view is shown on the upper screen; BackBtnAction uses it to swap
    /// the views back.
    /// </summary>
    bool VenderUnderUp_flg = false;

    /// <summary>
    /// Set by InputCheck on a correct code; until then taps on the closed door do nothing.
    /// </summary>
    bool clear_flg = false;

    // 自分用
    bool soda_useflg = false;
    /// <summary>
    /// UseItem steps these two flags through a three-state cycle on each soda press; the Soda_Up
    /// gimmick clears both.
    /// </summary>
    bool soda_upflg = false;


    public tk2dSprite Vd_Input_07_sprt;

    public tk2dSprite Soda_Mark_sprt;
    public tk2dSprite Soda_Foam_sprt;
    public tk2dSprite Soda_Up;

    /// <summary>
    /// shake_cnt counts sides switched; shake_left and shake_right remember the last counted side,
    /// so holding the device tilted counts only once.
    /// </summary>
    int shake_cnt = 0;
    bool shake_flg = false;
    bool shake_left = false;
    bool shake_right = false;
    float katamuki_x = 0;


    // 自分用
    int clear_cnt = 0;
    int input_cnt = 0;
    /// <summary>
    /// Key N is element N-1, so key 1 is element 0.
    /// </summary>
    public tk2dSprite[] St04_Input_sprt;
    /// <summary>
    /// InputAction lights element input_cnt for presses 0 to 5, so six lamps are used.
    /// </summary>
    public tk2dSprite[] St04_Light_sprt;

    public tk2dSprite collection_prize;

    // Use this for initialization
    void Start()
    {
        StartCoroutine ("_Start");
    }


    private IEnumerator _Start(){

        // A stored "get" turns the prize into a red coin; any other value, including the default
        // "non", leaves it as placed in the scene.
        if(PlayerPrefs.GetString("collection_5", "non") == "get"){
            collection_prize.SetSprite("tool_coin_red");
            collection_prize.color = new Color(1.0f, 0.00f, 0.00f, 1.0f);
            collection_prize.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        yield return new WaitForSeconds(1f);
        BM.TextUp ("TextUp");
        BtnTap.SetActive (true);
        SerifuChange ();
    }
    
    // Update is called once per frame
    void Update()
    {
        // Tilt is read only after the vending button has been used (its collider is off) and
        // before the shake has succeeded.
        if(Vd_Input_07_sprt.collider.enabled == false && shake_flg == false){

            katamuki_x = Input.acceleration.x;

            // A reading above 0.7 counts only if the last counted one was not also above 0.7, and
            // the same holds below -0.7. Readings of +0.8 and -0.8, each taken four times in turn,
            // reach 8.
            if(katamuki_x > 0.7f && shake_left == false){
                shake_cnt++;
                shake_left = true;
                shake_right = false;
            }else if(katamuki_x < -0.7f && shake_right == false){
                shake_cnt++;
                shake_right = true;
                shake_left = false;
            }

            // Setting shake_flg here stops all further counting, so the count never passes 8.
            // Because GoAlpha0 runs at half speed, the 1-second fade takes about 2 seconds.
            if(shake_cnt == 8){
                AudioController.Play("st04_bubble");
                StartCoroutine(GoAlpha0(Soda_Foam_sprt, 1f));
                Soda_Mark_sprt.renderer.enabled = true;
                Soda_Foam_sprt.renderer.enabled = true;
                Soda_Up.collider.enabled = false;
                shake_flg = true;
                GoAlpha0(Soda_Foam_sprt, 2f);
            }
        }
    }

    /// <summary>
    /// 吹き出し情報更新
    /// </summary>
    public void SerifuChange()
    {
        // Looks one entry ahead: if the next entry's Charactor is "End", this line is the last
        // one, so the tap button is hidden and the close button shown. Data must hold an entry at
        // SerifuCnt + 1.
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

        if (SpriteName == "st04_soda") {

            // Soda presses cycle (use off, up off) to (off, on), then to (on, on), then back to
            // both off.
            if(!soda_useflg && !soda_upflg){
                soda_upflg = true;
            }else if(!soda_useflg && soda_upflg){
                soda_useflg = true;
            }else if(soda_useflg && soda_upflg){
                soda_useflg = false;
                soda_upflg = false;
            }

        }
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

            // Moves the lower vendor view onto the upper screen; BackBtnAction undoes these two
            // calls while VenderUnderUp_flg is set.
            BM.BackBtnOnMouseDown("Vendor_Bottom");
            BM.UpScreen("Vendor_Under");

            VenderUnderUp_flg = true;
        
        }

        if (GimmicName == "Door_Close" && clear_flg && !clearop_flg) {
            AudioController.Play ("open_door");
            StartCoroutine ("StageClear", 30.0f);
            clearop_flg = true;
        }

        if (GimmicName == "Door_Open") {
            BM.StageClear();
        }

        if (GimmicName == "Vd_Input_07") {

            // Turning off the button's collider blocks a second purchase, and it also makes Update
            // start listening for shakes.
            BM.CoinRemove(120);
            Vd_Input_07_sprt.collider.enabled = false;
            StartCoroutine("SodaGet");

        }

        if (GimmicName == "Soda_Up") {

            IM.UseItemViewDisable("st04_soda");

            // 自分用
            soda_useflg = false;
            soda_upflg = false;

            BM.BackBtnOnMouseDown("st04_soda");

            BM.TextUp("TextUp");
            UpScreenCloseBtn.SetActive(true);
            StageTextProcessing(6);

            // Turning the vending button back on also stops Update from reading tilt.
            Vd_Input_07_sprt.collider.enabled = true;
        }



        // 自分用

        if (GimmicName.Contains("St04_Input_") && input_cnt < 6) {

            AudioController.Play ("btn_tenkey");

            int number;
            // The text after the prefix becomes the key number; for example, St04_Input_3 gives 3.
            int.TryParse(GimmicName.Replace("St04_Input_", string.Empty), out number);

            // StartCoroutine runs InputAction at once up to its first yield, so input_cnt has
            // already gone up when it is tested below. The sixth press therefore starts
            // InputCheck.
            StartCoroutine("InputAction", number);

            // While the check runs, input_cnt stays at 6, so the guard above ignores any more
            // presses until InputCheck resets it.
            if (input_cnt == 6) {
                StartCoroutine ("InputCheck");
            }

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

        // Entries mark line breaks with the characters ¥n, which are turned into real newlines
        // here.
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

            // ispause means a pause and resume show at most one ad, because only a resume that
            // follows a recorded pause calls GoodAdShow.
            if(!ispause){
                ispause = true;
            }

            // ポーズ解除
        } else {

            if(ispause){
                ispause = false;
                if (Singleton<AdManager>.Instance != null) {
                    Singleton<AdManager>.Instance.GoodAdShow();
                }
            }
        }
    }


    public IEnumerator GoAlpha0(tk2dSprite sprite, float sec)
    {
        float aTime = 0;

        while (aTime < sec)
        {
            // Adding only half of each frame's delta makes the fade last about 2 × sec seconds.
            // With sec 1 at 60 fps, that is about 120 frames.
            aTime += Time.deltaTime /2;

            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);

            yield return 0;
        }

        yield return 0;
    }

    public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb)
    {
        float aTime = 0;

        while (aTime < sec)
        {
            // Same half-speed timing as GoAlpha0, but alpha rises from 0 to 1, and then cb runs if
            // one was given.
            aTime += Time.deltaTime /2;

            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);

            yield return 0;
        }

        if (cb != null) {
            cb ();
        }

        yield return 0;
    }


    private IEnumerator SodaGet(){

        // Shows the pressed sprite for 0.1 s, restores it, and then grants item 1.
        Vd_Input_07_sprt.SetSprite("up07_btn_02");
        yield return new WaitForSeconds(0.1f);
        Vd_Input_07_sprt.SetSprite("up07_btn_01");

        IM.ItemGet(1);
    }


    // 自分用

    private IEnumerator InputAction(int num){

        // The lamp and input_cnt move on for every press, right or wrong, so a wrong digit still
        // uses up one of the six presses.
        St04_Light_sprt[input_cnt].renderer.enabled = true;

        input_cnt++;

        // clear_cnt moves on only when a press matches the digit expected at its place in 6, 5, 4,
        // 8, 5, 2. With six presses, 6 is reached only if every press matched; for example,
        // 6,1,5,4,8,5 stops at 5.
        if (clear_cnt == 0 && num == 6) {
            clear_cnt += 1;
        }
        else if (clear_cnt == 1 && num == 5) {
            clear_cnt += 1;
        }
        else if (clear_cnt == 2 && num == 4) {
            clear_cnt += 1;
        }
        else if (clear_cnt == 3 && num == 8) {
            clear_cnt += 1;
        }
        else if (clear_cnt == 4 && num == 5) {
            clear_cnt += 1;
        }
        else if (clear_cnt == 5 && num == 2) {
            clear_cnt += 1;
        }

        // The key dims to grey for 0.1 s as feedback for the press.
        St04_Input_sprt[num - 1].color = new Color(0.7058824f, 0.7058824f, 0.7058824f, 1.0f);
        yield return new WaitForSeconds(0.1f);
        St04_Input_sprt[num - 1].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    private IEnumerator InputCheck(){

        if (clear_cnt == 6) {

            // Locks every key and swaps in the open door; clear_flg now lets a Door_Close tap
            // start StageClear.
            clear_flg = true;


            for (int i = 0; i < St04_Input_sprt.Length; i++) {
                St04_Input_sprt[i].collider.enabled = false;
            }

            AudioController.Play ("tenkey_clear");

            BM.BackBtnOnMouseDown("St04_Change");
            Door_Close.renderer.enabled = false;
            Door_Open.SetActive(true);

        } else {


            // On a wrong code the lamps flash red for one second, then all are hidden and both
            // counters reset so a new entry can begin.
            for (int i = 0; i < St04_Light_sprt.Length; i++) {
                St04_Light_sprt[i].color = new Color(1.0f, 0.00f, 0.00f, 1.0f);
            }

            yield return new WaitForSeconds (1.0f);

            AudioController.Play("tenkey_miss");

            for (int i = 0; i < St04_Light_sprt.Length; i++) {
                St04_Light_sprt[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                St04_Light_sprt[i].renderer.enabled = false;
            }

            clear_cnt = 0;
            input_cnt = 0;
        }
    }

    private IEnumerator StageClear(float sec){
        
        float dtime = 0;
        while(dtime < sec)
        {
            // Each step adds half the frame delta to dtime and lerps from each door's current x
            // toward ±200 by dtime/sec, so the doors slow down as they near the end.
            dtime += Time.deltaTime / 2;

            float x = Mathf.Lerp(Door_Right.transform.localPosition.x, 200.0f, dtime / sec);
            float xx = Mathf.Lerp(Door_Left.transform.localPosition.x, -200.0f, dtime / sec);

            Door_Right.transform.localPosition = new Vector3(x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
            Door_Left.transform.localPosition = new Vector3(xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
            yield return new WaitForSeconds(0.01f);
            Debug.Log("aha-n_" + x);
            // Once the right door passes 174.9, both doors snap to ±175 and the open door's
            // collider is enabled, so the doors never reach 200.
            if (x > 174.90f)
            {
                Door_Right.transform.localPosition = new Vector3(175.0f, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
                Door_Left.transform.localPosition = new Vector3(-175.0f, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
                
                Door_Open.collider.enabled = true;
                break;
            }
        }
    }


}
