/*
 * Runs another escape-room stage. A blinking sparkle gives an item, an upward swipe over a touch
 * object opens a coin, and three colour buttons each cycle through six states. After every press,
 * ClearCheck compares the buttons with a target combination. A match sets clear_flg and swaps in
 * the open door; tapping the closed door then slides the doors with StageClear, and tapping the
 * open door finishes the stage through BM. Update polls touches until the swipe succeeds.
 */
using UnityEngine;
using System.Collections;
using System;

public class ManagerSt16 : MonoBehaviour {
    public BtnManager BM;
    public UiManager UM;
    public ItemManager IM;
    public CharacterManager CM;
    public GameObject ClearObj;
    public GameObject UpScreenCloseBtn;
    public GameObject BtnTap;
    public UILabel TextLabel;
    public TextList StageText;
    int SerifuCnt;

    public GameObject Door_Open, Door_Close;
    public GameObject Door_Left, Door_Right = null;

    private bool clearop_flg = false;
    private bool VenderUnderUp_flg = false;

    private bool clear_flg;
    private bool key_useflg, key_upflg;
    public tk2dSprite kira;
    public tk2dSprite kiraDummy;
    public GameObject St16_Swipe;
    public Vector2 Start_Pos, Direction_Pos, End_Pos;
    public Vector2 direction;
    public tk2dSprite Coin_Up;
    public tk2dSprite CoinOpen_Up;
    /// <summary>
    /// Set by the upward swipe; once it is true, Update stops calling Swipe.
    /// </summary>
    bool swipe_okflg;
    public tk2dSprite[] St16_Input;
    public tk2dSprite collection_prize;

    void Start()
    {
        StartCoroutine("_Start");
        StartCoroutine("kirakiraAction");
    }

    void Update()
    {
        if (swipe_okflg) return;

        Swipe();
    }

    IEnumerator _Start()
    {
        // If "collection_3" is saved as "get", the prize becomes a red coin at full scale; with
        // the "non" default, an unsaved key counts as not collected.
        if (PlayerPrefs.GetString("collection_3", "non") == "get")
        {
            collection_prize.SetSprite("tool_coin_red");
            collection_prize.color = new Color(1, 0, 0, 1);
            collection_prize.transform.localScale = new Vector3(1, 1, 1);
        }

        yield return new WaitForSeconds(1.0f);
    }

    public void SerifuChange()
    {
        // Looks one entry ahead. An "End" entry after the current one hides the tap button and
        // shows the close button, so the list must end with one.
        if (StageText.Data[SerifuCnt + 1].Charactor == "End")
        {
            StageTextProcessing(SerifuCnt);
            BtnTap.SetActive(false);
            UpScreenCloseBtn.SetActive(true);
        }
        else
        {
            StageTextProcessing(SerifuCnt);
        }
        SerifuCnt++;
    }

    void UseItem(string SpriteName)
    {
    }

    public void ItemUseFlgOff(string SpriteName)
    {
    }

    void GimmicAction(string GimmicName)
    {
        if (GimmicName == "Vendor_Under")
        {
            BM.BackBtnOnMouseDown("Vendor_Bottom");
            BM.UpScreen("Vendor_Under");
            VenderUnderUp_flg = true;

        }

        // Runs once, after ClearCheck sets clear_flg; clearop_flg blocks a second slide.
        if (GimmicName == "Door_Close" && clear_flg && !clearop_flg)
        {
            AudioController.Play("open_door");
            StartCoroutine("StageClear", 30.0f);
            clearop_flg = true;
        }

        if (GimmicName == "Door_Open")
        {
            BM.StageClear();
        }

        if (GimmicName == "St16_Kira")
        {
            // Stops the blink loop so it cannot turn the sparkle back on, then hides both sprites,
            // disables the collider and grants item 1. The loop was started by name, which is why
            // the string form of StopCoroutine stops it.
            StopCoroutine("kirakiraAction");
            kira.renderer.enabled = false;
            kiraDummy.renderer.enabled = false;
            kira.collider.enabled = false;
            StopCoroutine("kirakiraAction");
            IM.ItemGet(1);
        }

        // Buttons are named St16_Input_ followed by 1 to 3, and buf - 1 indexes st16_num and
        // St16_Input. ClearCheck runs after every press, so the stage clears as soon as all three
        // counters match.
        if (GimmicName.Contains("St16_Input_"))
        {
            AudioController.Play("btn_tenkey");

            int buf = 0;
            int.TryParse(GimmicName.Replace("St16_Input_", string.Empty), out buf);
            InputCheck(buf - 1);
            ClearCheck();
        }
    }

    public void TapBtnAction()
    {
    }

    public void BackBtnAction()
    {
        if (VenderUnderUp_flg)
        {
            BM.BackBtnOnMouseDown("Vendor_Under");
            BM.UpScreen("Vendor_Bottom");
            VenderUnderUp_flg = false;
        }
    }

    private void StageTextProcessing(int num)
    {
        CM.CharaUpOn(StageText.Data[num].Charactor);
        CM.CharaNameChange(StageText.Data[num].Charactor);
        CM.CharacterFaceChange(StageText.Data[num].Charactor);

        // "¥n" in the text data becomes a real line break.
        TextLabel.text = StageText.Data[num].Text.Replace("¥n", "\n");
    }

    public void RedirectedOnTriggerEnter(Collider collider)
    {
    }

    public void RedirectedOnCollisionEnter(Collision collision)
    {
        
    }

    bool ispause;
    /// <summary>
    /// A resume counts only after a seen pause; then an ad is shown through AdManager if its
    /// singleton exists.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // ゲーム一時中断
            if (ispause == false)
            {
                ispause = true;
            }
        }
        else
        {
            // ゲーム再開
            if (ispause == true)
            {
                ispause = false;
                if (Singleton<AdManager>.Instance != null)
                {
                    Singleton<AdManager>.Instance.GoodAdShow();
                }
            }
        }
    }

    /// <summary>
    /// Alpha goes from 1 toward 0 over about 2 × sec seconds, since f grows by half of each
    /// deltaTime; cb runs afterwards if set.
    /// </summary>
    public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, Action cb)
    {
        float f = 0f;
        while (f < sec)
        {
            f += Time.deltaTime/2;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - f / sec);

            yield return 0;
        }
        if (cb != null) cb();

        yield return 0;
    }

    /// <summary>
    /// Alpha rises from 0 toward 1 over about 2 × sec seconds, then cb runs if set.
    /// </summary>
    public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, Action cb)
    {
        float f = 0f;
        while (f < sec)
        {
            f += Time.deltaTime/2;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, f / sec);
            yield return 0;
        }
        if (cb != null) cb();


        yield return 0;
    }

    /// <summary>
    /// Reads a single finger only, and records a phase only while the ray from the main camera hits
    /// a collider tagged "Touch". Direction_Pos is the offset from the start point at the latest
    /// Moved phase, and the Ended phase hands it to SwipeCheck.
    /// </summary>
    void Swipe()
    {
        if (Input.touchCount == 1) // シングルタッチ
        {
            Touch touch = Input.GetTouch(0); // タッチを取得

            Ray ray = Camera.main.ScreenPointToRay(touch.position);  //ScreenPotionからRayの取得
            RaycastHit hit = new RaycastHit();           //Rayが当たったものを格納するための入れ物

            if (Physics.Raycast(ray, out hit, Mathf.Infinity))         //Rayの飛距離は無限大、オブジェクトが衝突したらhitに格納
            {
                if (hit.collider.tag == "Touch")
                {
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            Start_Pos = touch.position;  // フリック開始の座標を記憶
                            break;
                        case TouchPhase.Moved:
                            Direction_Pos = touch.position - Start_Pos; // フリック方向の座標を記憶
                            break;
                        case TouchPhase.Ended:
                            End_Pos = touch.position;  // フリック終了の座標を記憶
                            SwipeCheck();                // フリック処理呼び出し

                            break;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Classifies the swipe by the larger axis of Direction_Pos in screen pixels, where y grows
    /// upward. For example, (30, -80) is Down, code 2, and (50, 10) is Right, code 3. Equal
    /// magnitudes match neither branch and do nothing.
    /// </summary>
    void SwipeCheck()
    {
        //水平成分が垂直成分より大きい
        if (Mathf.Abs(Direction_Pos.y) < Mathf.Abs(Direction_Pos.x))
        {
            if (0 < Direction_Pos.x)       //水平成分が右
            {
                Debug.Log("Flick : Right");
                SwipeAction(3);
            }
            else      //水平成分が左
            {
                Debug.Log("Flick : Left");
                SwipeAction(4);
            }
         //垂直成分が水平成分より大きい
        }
        else if (Mathf.Abs(Direction_Pos.x) < Mathf.Abs(Direction_Pos.y))
        {
            if (0 < Direction_Pos.y)  //垂直成分が上
            {
                Debug.Log("Flick : Up");
                SwipeAction(1);
            }
            else     //垂直成分が下
            {
                Debug.Log("Flick : Down");
                SwipeAction(2);
            }
        }
    }

    /// <summary>
    /// Only code 1, an upward swipe, has an effect. It hides the swipe target, swaps the closed
    /// coin for the open one and sets swipe_okflg so that Update stops polling.
    /// </summary>
    void SwipeAction(int num)
    {
        if (num == 1)
        {
            St16_Swipe.SetActive(false);
            Coin_Up.SetActive(false);
            CoinOpen_Up.SetActive(true);

            swipe_okflg = true;
        }
    }

    /// <summary>
    /// Blinks both sparkle sprites on for 1.5 s and off for 1.5 s, then restarts itself by name
    /// until St16_Kira stops it.
    /// </summary>
    IEnumerator kirakiraAction()
    {
        kira.renderer.enabled = true;
        kiraDummy.renderer.enabled = true;
        yield return new WaitForSeconds(1.5f);
        kira.renderer.enabled = false;
        kiraDummy.renderer.enabled = false;
        yield return new WaitForSeconds(1.5f);
        StopCoroutine("kirakiraAction");
        StartCoroutine("kirakiraAction");
    }

    #region DDR

    /// <summary>
    /// One counter per colour button, each ranging from 0 to 5.
    /// </summary>
    int[] st16_num = new int[3];

    /// <summary>
    /// Each press steps the counter 0→1→…→5→0 and tints the button: 1 red, 2 cyan, 3 yellow, 4
    /// green, 5 purple, 0 white. For example, three presses from a fresh start leave that button at
    /// 3, yellow.
    /// </summary>
    private void InputCheck(int num)
    {
        if (st16_num[num] == 5)
        {
            st16_num[num] = 0;
        }
        else
        {
            st16_num[num]++;
        }

        switch (st16_num[num])
        {
            case 1:
                St16_Input[num].color = new Color(255f/255f, 0f/255f, 0f/255f, 1.0f);
                break;
             case 2:
                St16_Input[num].color = new Color(0f/255f, 255f/255f, 255f/255f, 1.0f);
                break;
             case 3:
                St16_Input[num].color = new Color(255f/255f, 255f/255f, 0f/255f, 1.0f);
                break;
             case 4:
                St16_Input[num].color = new Color(0f/255f, 255f/255f, 0f/255f, 1.0f);
                break;
             case 5:
                St16_Input[num].color = new Color(126f/255f, 0f/255f, 255f/255f, 1.0f);
                break;
            case 0:
                St16_Input[num].color = new Color(255f/255f, 255f/255f, 255f/255f, 1.0f);
                break;
        }
    }

    /// <summary>
    /// The target is counters 3, 4 and 2, that is yellow, green and cyan. On a match the buttons
    /// lock, the door swaps to open, and BM gets "St16_Change" before the clear sound plays.
    /// </summary>
    private void ClearCheck()
    {
        if (st16_num[0] == 3 && st16_num[1] == 4 && st16_num[2] == 2)
        {
            for (int i = 0; i < St16_Input.Length; i++)
            {
                St16_Input[i].collider.enabled = false;
            }

            clear_flg = true;
            Door_Close.renderer.enabled = false;
            Door_Open.SetActive(true);
            BM.BackBtnOnMouseDown("St16_Change");
            AudioController.Play("tenkey_clear");
        }
    }

    /// <summary>
    /// Lerps each door from its current x toward ±200 by f / sec, so the steps grow as f rises; f
    /// advances by half of each deltaTime. Once the right door passes 174.9, both snap to ±175 and
    /// Door_Open's collider is enabled.
    /// </summary>
    IEnumerator StageClear(float sec)
    {
        float f = 0f;
        while (f < sec)
        {
            f += Time.deltaTime/2;
            float x = Mathf.Lerp(Door_Right.transform.localPosition.x, 200, f / sec);
            float xx = Mathf.Lerp(Door_Left.transform.localPosition.x, -200, f / sec);
            Door_Right.transform.localPosition = new Vector3(x, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
            Door_Left.transform.localPosition = new Vector3(xx, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
            yield return new WaitForSeconds(0.01f);
            Debug.Log("aha-n_" + x);
            if (x > 174.9f)
            {
                Door_Right.transform.localPosition = new Vector3(175f, Door_Right.transform.localPosition.y, Door_Right.transform.localPosition.z);
                Door_Left.transform.localPosition = new Vector3(-175f, Door_Left.transform.localPosition.y, Door_Left.transform.localPosition.z);
                Door_Open.collider.enabled = true;
                break;
            }
        }
    }

    #endregion
}
