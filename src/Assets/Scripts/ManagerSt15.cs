/*
 * Runs one escape-room stage. GimmicAction and UseItem receive the names of tapped objects and
 * selected items, and paired boolean flags link the two, so an item is raised, then marked in use,
 * and a later gimmick tap spends it. A driver used on the plate uncovers the door button, and the
 * button sets clear_flg. Only after that does tapping the closed door start the StageClear slide,
 * whose end enables the open door that finishes the stage through BM. A five-press pad puzzle is
 * tracked by tap_cnt and clear_cnt across InputAction and InputCheck.
 */
using UnityEngine;
using System.Collections;
using System;

public class ManagerSt15 : MonoBehaviour {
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
    /// Index of the current dialogue entry in StageText.Data; it only ever grows.
    /// </summary>
    int SerifuCnt;

    public GameObject Door_Open, Door_Close;
    public GameObject Door_Left, Door_Right = null;

    /// <summary>
    /// Set when the door slide starts, so further taps on the closed door cannot start a second
    /// StageClear coroutine.
    /// </summary>
    private bool clearop_flg = false;
    /// <summary>
    /// True while the vendor close-up is shown; BackBtnAction reads it to return to the vendor
    /// bottom view.
    /// </summary>
    private bool VenderUnderUp_flg = false;

    private bool clear_flg;
    private bool handle_useflg, handle_upflg;    //ハンドル用フラグ
    private bool plus_useflg , plus_upflg;    //もじつうし＋ドライバー用フラグ
    private bool driver_useflg , driver_upflg;    //もじつうし－ドライバー用フラグ
    public tk2dSprite[] kira;
    public tk2dSprite Parts01_Dummy;

    void Start()
    {
        StartCoroutine("_Start");
        // Started by name so that KiraAction can stop and restart itself by the same name.
        StartCoroutine("KiraAction");
    }

    IEnumerator _Start()
    {
        yield return new WaitForSeconds(1.0f);
    }

    public void SerifuChange()
    {
        // Looks one entry ahead. When the next entry's Charactor is "End", the current line is the
        // last, so the tap button is hidden and the close button shown. The list must end with an
        // "End" entry, because the lookahead indexes SerifuCnt + 1.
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

    /// <summary>
    /// Each item has a pair of flags that repeated calls step through three states: neither set,
    /// then up only, then both, then neither again. For example, the first call with
    /// "st15_parts_01" sets handle_upflg, the second sets handle_useflg, and the third clears both.
    /// Other names change no flag.
    /// </summary>
    void UseItem(string SpriteName)
    {
        if (SpriteName == "st15_parts_01")  //ハンドルのとき
        {
            if (!handle_useflg && !handle_upflg)
            {
                handle_upflg = true;
            }
            else if (!handle_useflg && handle_upflg)
            {
                handle_useflg = true;
            }
            else if (handle_useflg && handle_upflg)
            {
                handle_useflg = false;
                handle_upflg = false;
            }
        }

       if (SpriteName == "st15_parts_02")  //もじつうし＋ドライバーのとき
       {
            if (!plus_useflg && !plus_upflg)
            {
                plus_upflg = true;
            }
            else if (!plus_useflg && plus_upflg)
            {
                plus_useflg = true;
            }
            else if (plus_useflg && plus_upflg)
            {
                plus_useflg = false;
                plus_upflg = false;
            }
       }

       if (SpriteName == "st15_driver")  //ドライバーのとき
       {
            if (!driver_useflg && !driver_upflg)
            {
                driver_upflg = true;
            }
            else if (!driver_useflg && driver_upflg)
            {
                driver_useflg = true;
            }
            else if (driver_useflg && driver_upflg)
            {
                driver_useflg = false;
                driver_upflg = false;
            }
       }
    }

    /// <summary>
    /// Clears both flags of the named item at once, whatever state UseItem left them in.
    /// </summary>
    public void ItemUseFlgOff(string SpriteName)
    {
        if (SpriteName == "st15_parts_01")
        {
            handle_useflg = false;
            handle_upflg = false;
        }
        if (SpriteName == "st15_parts_02")
        {
            plus_useflg = false;
            plus_upflg = false;
        }
        if (SpriteName == "st15_driver")
        {
            driver_useflg = false;
            driver_upflg = false;
        }
    }

    void GimmicAction(string GimmicName)
    {
        if (GimmicName == "Vendor_Under")
        {
            BM.BackBtnOnMouseDown("Vendor_Bottom");
            BM.UpScreen("Vendor_Under");
            VenderUnderUp_flg = true;

        }

        // Needs clear_flg from the door button and runs at most once because of clearop_flg; 30 is
        // the sec argument of StageClear.
        if (GimmicName == "Door_Close" && clear_flg && !clearop_flg)
        {
            AudioController.Play("open_door");
            StartCoroutine("StageClear", 30.0f);
            clearop_flg = true;
        }

        // StageClear enables Door_Open's collider once the doors reach their end positions.
        if (GimmicName == "Door_Open")
        {
            BM.StageClear();
        }

        if (GimmicName == "Item1")
        {
            Parts01_Dummy.renderer.enabled = false;
        }

       // Pad buttons are named DDR_Input_ followed by a 1-based number, and buf - 1 turns it into
       // an index into St15_Input, so "DDR_Input_3" lights St15_Input[2].
       if(GimmicName.Contains("DDR_Input_"))
        {
            AudioController.Play("btn_tenkey");

            int buf = 0;
            int.TryParse(GimmicName.Replace("DDR_Input_", string.Empty), out buf);

            // StartCoroutine runs InputAction up to its first yield before it returns, so
            // clear_cnt already includes this press when the fifth tap starts InputCheck.
            tap_cnt++;
            StartCoroutine("InputAction", buf - 1);

            if (tap_cnt == 5)
            {
                StartCoroutine("InputCheck");
            }
        }

       // The two parts combine only when the other part is selected. Tapping the first part's
       // close-up needs the second part's flags, and the branch below needs the handle's. Either
       // way both item views and all four flags are cleared and item 3 is granted.
       if (GimmicName == "Parts01_Up")
       {
           if (plus_useflg || plus_upflg)
           {
               IM.UseItemViewDisable("st15_parts_01");
               IM.UseItemViewDisable("st15_parts_02");
               handle_useflg = false;
               handle_upflg = false;
               plus_useflg = false;
               plus_upflg = false;
               BM.BackBtnOnMouseDown("st15_parts_01");
               IM.ItemGet(3);
           }
       }
       else if(GimmicName == "Parts02_Up")
       {
           if (handle_useflg || handle_upflg)
           {
               IM.UseItemViewDisable("st15_parts_01");
               IM.UseItemViewDisable("st15_parts_02");
               handle_useflg = false;
               handle_upflg = false;
               plus_useflg = false;
               plus_upflg = false;
               BM.BackBtnOnMouseDown("st15_parts_02");
               IM.ItemGet(3);
           }
       }
       if (GimmicName == "St15_Plate")
       {
           // Needs the driver selected. The plate is hidden and its collider disabled, and the
           // door button becomes tappable.
           if (driver_useflg || driver_upflg)
           {
               IM.UseItemViewDisable("st15_driver");
               driver_useflg = false;
               driver_upflg = false;
               St15_Plate.renderer.enabled = false;
               St15_Plate.collider.enabled = false;
               St15_Door_Btn.collider.enabled = true;
           }
       }
       if (GimmicName == "St15_Door_Btn")
       {
            // Setting x scale to -1 mirrors the button sprite horizontally.
            St15_Door_Btn.transform.localScale = new Vector3(-1,St15_Door_Btn.transform.localScale.y,St15_Door_Btn.transform.localScale.z);
            // Unlocks the door: the closed-door sprite is hidden and Door_Open activated, and the
            // next tap on Door_Close starts the slide.
            clear_flg = true;
            Door_Close.renderer.enabled = false;
            Door_Open.SetActive(true);
       }
       if (GimmicName == "Stool_Up")
       {
           BM.BackBtnOnMouseDown("Stool");
           BM.UpScreen("Stool_Up");
           stool_upflg = true;

       }

       if (GimmicName == "RaceGame")
       {
           St15_anim.Play("Car_Move");
       }
    }

    public void TapBtnAction()
    {
    }

    public void BackBtnAction()
    {
        // Each close-up flag is checked on its own and cleared after switching back.
        if (VenderUnderUp_flg)
        {
            BM.BackBtnOnMouseDown("Vendor_Under");
            BM.UpScreen("Vendor_Bottom");
            VenderUnderUp_flg = false;
        }

        if (stool_upflg)
        {
            BM.BackBtnOnMouseDown("Stool_Up");
            BM.UpScreen("Stool");
            stool_upflg = false;
        }
    }

    private void StageTextProcessing(int num)
    {
        CM.CharaUpOn(StageText.Data[num].Charactor);
        CM.CharaNameChange(StageText.Data[num].Charactor);
        CM.CharacterFaceChange(StageText.Data[num].Charactor);

        // Stage text marks line breaks with "¥n", which becomes a real newline for the label.
        TextLabel.text = StageText.Data[num].Text.Replace("¥n", "\n");
    }

    public void RedirectedOnTriggerEnter(Collider collider)
    {
    }

    public void RedirectedOnCollisionEnter(Collision collision)
    {
        
    }

    bool ispause;
    void OnApplicationPause(bool pauseStatus)
    {
        // ispause makes a resume count only after a seen pause; then AdManager's GoodAdShow runs
        // if its singleton exists.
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
    /// Fades alpha from 1 toward 0. f grows by half of each frame's deltaTime, so with sec = 1 the
    /// fade takes about two seconds. cb, if given, runs after the loop.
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
    /// Raises alpha from 0 toward 1 over about 2 × sec seconds, then runs cb if given.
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
    /// Shows all sparkles for 0.5 s, hides them for 0.5 s, then restarts itself by name, giving an
    /// endless one-second blink.
    /// </summary>
    IEnumerator KiraAction()
    {
        for (int i = 0; i < kira.Length; i++)
        {
            kira[i].renderer.enabled = true;
        }
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < kira.Length; i++)
        {
            kira[i].renderer.enabled = false;
        }
        yield return new WaitForSeconds(0.5f);
        StopCoroutine("KiraAction");
        StartCoroutine("KiraAction");
    }

    #region DDR

    public GameObject DDR_InputBase_02, St15_Hole;
    public tk2dSprite[] St15_Input;
    int clear_cnt;
    int tap_cnt;

    /// <summary>
    /// clear_cnt advances only when num is the expected index for its current step, and the
    /// expected indices are 2, 3, 3, 2, 2. A wrong press leaves clear_cnt as it is but still counts
    /// in tap_cnt. Since each press advances at most once, five taps reach 5 only if all five are
    /// right.
    /// </summary>
    IEnumerator InputAction(int num)
    {
            if (clear_cnt == 0 && num == 2) 
            {
                clear_cnt += 1;
            }
            else if (clear_cnt == 1 && num == 3)
            {
                clear_cnt += 1;
            }
            else if (clear_cnt == 2 && num == 3)
            {
                clear_cnt += 1;
            }
            else if (clear_cnt == 3 && num == 2)
            {
                clear_cnt += 1;
            }
            else if (clear_cnt == 4 && num == 2)
            {
                clear_cnt += 1;
            }

        St15_Input[num].color = new Color(180f/255f , 180f/255f , 180f/255f , 1.0f);

        yield return new WaitForSeconds(0.3f);

        St15_Input[num].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    IEnumerator InputCheck()
    {
        // On success the hole appears, the four pad colliders are turned off and the pad base is
        // hidden.
        if (clear_cnt == 5)
        {
            St15_Hole.SetActive(true);
            for (int i = 0; i < 4; i++)
            {
                St15_Input[i].collider.enabled = false;
            }
            DDR_InputBase_02.SetActive(false);
            AudioController.Play("tenkey_clear");
        }
        else
        {
            // On failure the counters reset at once and the pad locks. After one second the miss
            // sound plays and the buttons turn grey for another second, then turn white and
            // tappable again.
            tap_cnt = 0;
            clear_cnt = 0;

            for (int i = 0; i < 4; i++)
            {
                St15_Input[i].collider.enabled = false;
            }
            yield return new WaitForSeconds(1.0f);
            AudioController.Play("tenkey_miss");
            for (int i = 0; i < 4; i++)
            {
                St15_Input[i].collider.enabled = false;
                St15_Input[i].color = new Color(180f / 255f, 180f / 255f, 180f / 255f, 1.0f);
            }
            yield return new WaitForSeconds(1.0f);

            for (int i = 0; i < 4; i++)
            {
                St15_Input[i].collider.enabled = true;
                St15_Input[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }
    }

    /// <summary>
    /// Each step lerps the doors' current x toward ±200 by f / sec, so they cover a growing share
    /// of the remaining gap. For example, a right door at 100 with f / sec = 0.05 moves to 105.
    /// Once the right door passes 174.9, both snap to ±175, Door_Open's collider is enabled and the
    /// loop ends.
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

    public tk2dSprite St15_Plate, St15_Door_Btn;
    public Animation St15_anim;
    /// <summary>
    /// True while the stool close-up is shown; BackBtnAction reads and clears it.
    /// </summary>
    bool stool_upflg;
}
