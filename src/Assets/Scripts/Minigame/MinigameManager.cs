/*
 * Runs two minigames from shared state held in CD (crane) and ShD (shooting); the public methods
 * are called by trigger scripts such as Player_Bullet and Prize_Detect, and the coroutines run the
 * timed steps. In the crane game, CraneMove positions the crane and CraneAction lowers it.
 * CatchPrize attaches a touched prize, CraneAction then carries it back and drops it with
 * PrizePhysicsOn, and GetPrize scores it when it meets the collection bar. In the shooting game
 * the player fires four pooled bullets and enemies fire pooled beams; hit handlers hide enemies or
 * HP icons, ShD_ClearCheck counts defeated enemies, and ShDOver returns every pooled object to its
 * owner. Start must run first, because it records the home positions the resets return to.
 */
using UnityEngine;
using System.Collections;

public class MinigameManager : MonoBehaviour {
	public CraneData CD;
	public ShootingData ShD;
	
    /// <summary>
    /// Found by name in Start. CraneAction and GetPrize call into it, so without an object named
    /// BtnManager in the scene Start itself throws.
    /// </summary>
    private BtnManager BM;

	/// <summary>
	/// Records the crane's and the player's local start positions before anything moves.
	/// CraneAction returns the crane to Crane_Temp_pos, and the shooting resets snap the player
	/// back to Player_Temp_pos.
	/// </summary>
	void Start ()
    {
        CD.Crane_Temp_pos = CD.Crane_Base.transform.localPosition;
        ShD.Player_Temp_pos = ShD.Player.transform.localPosition;

        BM = GameObject.Find ("BtnManager").GetComponent<BtnManager> ();
	}
	/// <summary>
	/// Moves the crane one frame's step sideways at 60 units per second through its rigidbody, so
	/// it must be called every frame while a direction is held. The limit is tested before the
	/// step, so the crane can pass ±124 by one step: at x = -123.5 with deltaTime 0.02 it still
	/// moves 1.2 to -124.7, and only the next call stops it. Any string other than left or right
	/// only logs.
	/// </summary>
	public void CraneMove (string direction)
    {
		if (direction == "left")
        {
            if (CD.Crane_Base.transform.localPosition.x >= -124f)
            {
			    CD.Crane_Base.rigidbody.MovePosition (CD.Crane_Base.transform.position + CD.Crane_Base.transform.right * -60f * Time.deltaTime);
            }
		}
        else if (direction == "right")
        {
            if (CD.Crane_Base.transform.localPosition.x <= 124f)
            {
			    CD.Crane_Base.rigidbody.MovePosition (CD.Crane_Base.transform.position + CD.Crane_Base.transform.right * 60f * Time.deltaTime);
            }
		}
        else
        {
			Debug.Log ("Error: direction is [left] or [right]");
		}
	}
	/// <summary>
	/// Runs one full grab cycle and must be started with StartCoroutine. The crane button colliders
	/// stay disabled from the first step until the last.
	/// </summary>
	public IEnumerator CraneAction ()
    {
		CD.Crane_Body.SetSprite ("up02_crane_02");
		for (int i = 0; i < CD.Crane_Btn.Length; i++) {
			CD.Crane_Btn[i].collider.enabled = false;
		}
		// Descends at 80 units per second until local y falls below 30 or CatchPrize sets
		// prize_getflg. The flag is read after the yield, so at least one downward step runs
		// before the break.
		while (CD.Crane_Base.transform.localPosition.y >= 30f)
        {
            AudioController.PlayMusic("crane_move");
			CD.Crane_Base.rigidbody.MovePosition (CD.Crane_Base.transform.position + CD.Crane_Base.transform.up * -80f * Time.deltaTime);
			yield return 0;

			if(CD.prize_getflg)
				break;
		}
        AudioController.StopMusic ();
		yield return new WaitForSeconds (1f);

		CD.Crane_Body.SetSprite ("up02_crane_01");
		yield return new WaitForSeconds (1f);

        AudioController.PlayMusic("crane_move");
		// Rises back to the recorded start height and stops one step above it.
		while (CD.Crane_Base.transform.localPosition.y <= CD.Crane_Temp_pos.y)
        {
			CD.Crane_Base.rigidbody.MovePosition (CD.Crane_Base.transform.position + CD.Crane_Base.transform.up * 80f * Time.deltaTime);
			yield return 0;
		}
		// These two loops bring x back to the start. Coming from the right, the first loop moves
		// left until x falls below Crane_Temp_pos.x, then the second moves right until x passes
		// it, so the crane ends just right of the start. Coming from the left, only the second
		// loop runs.
		while (CD.Crane_Base.transform.localPosition.x >= CD.Crane_Temp_pos.x)
        {
			CD.Crane_Base.rigidbody.MovePosition (CD.Crane_Base.transform.position + CD.Crane_Base.transform.right * -80f * Time.deltaTime);
			yield return 0;
		}
		while (CD.Crane_Base.transform.localPosition.x <= CD.Crane_Temp_pos.x)
        {
			CD.Crane_Base.rigidbody.MovePosition (CD.Crane_Base.transform.position + CD.Crane_Base.transform.right * 80f * Time.deltaTime);
			yield return 0;
		}
        AudioController.StopMusic();
		yield return new WaitForSeconds (1f);

		CD.Crane_Body.SetSprite ("up02_crane_02");

        // prize_num is 1-based, hence the minus one. A prize is released to fall only while
        // prize_getflg is still set.
        if (CD.prize_getflg)
        {
            PrizePhysicsOn (CD.prize_num - 1);
        }

		yield return new WaitForSeconds (1f);

		CD.Crane_Body.SetSprite ("up02_crane_01");

        // Re-arms the controls: BtnManager's Coin_flg is cleared and the close button and the
        // crane buttons take input again.
        BM.Coin_flg = false;
        BM.btn_gmclose_sprt.collider.enabled = true;
        
        for (int i = 0; i < CD.Crane_Btn.Length; i++)
        {
            CD.Crane_Btn[i].collider.enabled = true;
        }
	}
	/// <summary>
	/// Any collider whose name contains Prize_ counts as grabbed. The suffix is a 1-based index, so
	/// Prize_3 sets prize_num 3 and moves Prize[2]. A suffix that does not parse leaves prize_num
	/// 0, which is out of range.
	/// </summary>
	public void CatchPrize (Collider collider)
    {
		if (collider.gameObject.name.Contains ("Prize_"))
        {
            CD.prize_getflg = true;

			int.TryParse (collider.gameObject.name.Replace ("Prize_", string.Empty),out CD.prize_num);

			// Parenting to Crane_Base makes the prize ride along on the way back. Zeroing local x
			// centres it under the crane while its height and depth are kept.
			CD.Prize[CD.prize_num - 1].transform.parent = CD.Crane_Base.transform;
			CD.Prize[CD.prize_num - 1].transform.localPosition = new Vector3(0,
			                                                                CD.Prize[CD.prize_num - 1].transform.localPosition.y,
			                                                                CD.Prize[CD.prize_num - 1].transform.localPosition.z);
		}
	}
	/// <summary>
	/// Scores the prize held since the last CatchPrize when the other collider is named
	/// PrizeGetBar; prize_num must still hold the value set there. The prize is hidden, and its
	/// current sprite name picks the value passed to BtnManager.CraneCoin.
	/// </summary>
	public void GetPrize (Collider collider)
    {
		if (collider.gameObject.name == "PrizeGetBar")
        {
            AudioController.Play ("crane_prize");
            
            CD.prize_getflg = false;
            
			CD.Prize[CD.prize_num - 1].SetActive(false);
			CD.get_prize = CD.Prize[CD.prize_num - 1].GetComponent<tk2dSprite>();
			
            // Each sprite name matches at most one branch. up_collection_00, 02, 04, 05, 06 and 07
            // pass 3 to 8 in that order, tool_coin passes 1 and tool_coin_red passes 2. Any other
            // name passes nothing but is still stored in get_prize_name.
            if(CD.get_prize.GetCurrentSpriteDef().name == "up_collection_00")
            {
                BM.CraneCoin(3);
            }
            if (CD.get_prize.GetCurrentSpriteDef().name == "up_collection_02")
            {
                BM.CraneCoin(4);
            }
            if (CD.get_prize.GetCurrentSpriteDef().name == "up_collection_04")
            {
                BM.CraneCoin(5);
            }
            if (CD.get_prize.GetCurrentSpriteDef().name == "up_collection_05")
            {
                BM.CraneCoin(6);
            }
            if (CD.get_prize.GetCurrentSpriteDef().name == "up_collection_06")
            {
                BM.CraneCoin(7);
            }
            if (CD.get_prize.GetCurrentSpriteDef().name == "up_collection_07")
            {
                BM.CraneCoin(8);
            }
            else if(CD.get_prize.GetCurrentSpriteDef().name == "tool_coin")
            {
                BM.CraneCoin(1);
            }
            else if(CD.get_prize.GetCurrentSpriteDef().name == "tool_coin_red")
            {
                BM.CraneCoin(2);
            }
            
			CD.get_prize_name = CD.get_prize.GetCurrentSpriteDef().name;
		}
	}
	/// <summary>
	/// Takes a 0-based index, unlike prize_num. The prize is detached from the crane and given a
	/// new Rigidbody so physics moves it. The constraints freeze X and Z position and X and Y
	/// rotation, which leaves it only vertical motion and spin about Z.
	/// </summary>
	public void PrizePhysicsOn (int num)
    {
		CD.Prize[num].transform.parent = null;
		CD.Prize[num].AddComponent<Rigidbody>();
        CD.Prize[num].rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}
    
/*----------FighterMinigame----------*/

    public void ShootingStart ()
    {
        // Starts a full round: hides the start screen, then ShootingReset restores the player, the
        // HP icons, every enemy and every counter.
        ShD.ShDClear = false;
        ShD.StartScreen.SetActive (false);
        ShootingReset ();
        AudioController.Play ("btn_tap");
    }
    /// <summary>
    /// Restores only the player side. Unlike ShootingStart it leaves the enemies, enemy_cnt,
    /// beam_cnt and shooting_clear unchanged and does not play Enemy_Move.
    /// </summary>
    public void ShootingStart02()
    {
        ShD.ShDClear = false;
        ShD.StartScreen.SetActive(false);
        AudioController.Play("btn_tap");

        ShD.Player.SetActive(true);
        ShD.Player.collider.enabled = true;
        ShD.Player.SetSprite("up08_crara_02");
        ShD.Player.transform.localPosition = ShD.Player_Temp_pos;

        for (int i = 0; i < ShD.Shooting_Btn.Length; i++)
        {
            ShD.Shooting_Btn[i].collider.enabled = true;
        }
        for (int i = 0; i < 3; i++)
        {
            ShD.Player_HP[i].renderer.enabled = true;
        }
        ShD.hp_cnt = 0;
    }
    /// <summary>
    /// Puts the shooting game in its starting state. The player is shown at its recorded position,
    /// the three HP icons are visible, all forty enemies (ten per colour) are active with one
    /// sprite, the counters are zeroed, the controls are enabled and the enemy formation animation
    /// starts.
    /// </summary>
    public void ShootingReset ()
    {
        ShD.Player.SetActive(true);
        ShD.Player.collider.enabled = true;
        ShD.Player.SetSprite("up08_crara_02");
        ShD.Player.transform.localPosition = ShD.Player_Temp_pos;

        for (int i = 0; i < 3; i++)
        {
            ShD.Player_HP[i].renderer.enabled = true;
        }
        ShD.hp_cnt = 0;

        ShD.enemy_cnt = 0;

        for (int i = 0; i < 10; i++)
        {
            ShD.EnemyRed[i].SetActive (true);
            ShD.EnemyRed[i].SetSprite ("up08_crara_09");
            ShD.EnemyPink[i].SetActive (true);
            ShD.EnemyPink[i].SetSprite ("up08_crara_09");
            ShD.EnemyBlue[i].SetActive (true);
            ShD.EnemyBlue[i].SetSprite ("up08_crara_09");
            ShD.EnemyGreen[i].SetActive (true);
            ShD.EnemyGreen[i].SetSprite ("up08_crara_09");
        }

        ShD.shooting_clear = false;

        ShD.enemy_cnt = 0;
        ShD.beam_cnt = 0;

        for (int i = 0; i < ShD.Shooting_Btn.Length; i++)
        {
		    ShD.Shooting_Btn[i].collider.enabled = true;
        }

        ShD.EnemyMove.Play ("Enemy_Move");
    }
    /// <summary>
    /// Started by name from ShD_ClearCheck. The player's collider stays disabled for the 4.5
    /// seconds before ShDClear is set and ShDOver ends the round.
    /// </summary>
    public IEnumerator GameClear ()
    {
        AudioController.Play ("shooting_clear");

        ShD.Player.collider.enabled = false;
        yield return new WaitForSeconds (0.5f);
        ShD.Logo_Cleared.SetActive (true);

        yield return new WaitForSeconds (4f);
        ShD.ShDClear = true;
        ShDOver ();
    }
    /// <summary>
    /// Starts PlayerDamage by its name as a string, so renaming that coroutine gives no compile
    /// error. The call then fails when it runs.
    /// </summary>
    public void PrePlayerDamage ()
    {
        StartCoroutine ("PlayerDamage");
    }
    /// <summary>
    /// Each hit hides the HP icon at hp_cnt and then counts it. Hits one and two hide icons 0 and 1
    /// and respawn the player; the third hit makes hp_cnt 3 and ends the round. The controls are
    /// disabled at once and are re-enabled only on the respawn path.
    /// </summary>
    public IEnumerator PlayerDamage ()
    {
        AudioController.Play ("shooting_boom");
        Debug.Log ("aaaaa");

        ShD.Player_HP[ShD.hp_cnt].renderer.enabled = false;
        ShD.hp_cnt++;

        for (int i = 0; i < ShD.Shooting_Btn.Length; i++)
        {
            ShD.Shooting_Btn[i].collider.enabled = false;
        }

        if (ShD.hp_cnt < 3)
        {
            // Shows the hit sprite for 0.1 s and hides the player for 2 s. The player then returns
            // with the Player_Resurrection animation.
            ShD.Player.SetSprite ("up08_crara_06");
            yield return new WaitForSeconds (0.1f);
            ShD.Player.gameObject.SetActive (false);

            yield return new WaitForSeconds (2f);

            ShD.Player.gameObject.SetActive (true);
            ShD.Player.SetSprite ("up08_crara_02");
            ShD.Player.animation.Play ("Player_Resurrection");

            for (int i = 0; i < ShD.Shooting_Btn.Length; i++)
            {
                ShD.Shooting_Btn[i].collider.enabled = true;
            }
        }
        else
        {
            AudioController.Play("gameover");

            // Pulls all four bullets back under the player at local (0, 20, 0), the rest position
            // Player_Bullet also uses.
            for (int i = 0; i < 4; i++)
            {
                ShD.Bullet[i].SetActive(false);
                ShD.Bullet[i].transform.parent = ShD.Player.transform;
                ShD.Bullet[i].transform.localPosition = new Vector3(0, 20, 0);
            }

            ShD.Player.SetSprite("up08_crara_06");
            yield return new WaitForSeconds(0.1f);
            ShD.Player.gameObject.SetActive(false);
            ShD.Logo_Gameover.SetActive(true);
            yield return new WaitForSeconds(4f);
            ShDOver();
        }
    }
    /// <summary>
    /// Undoes one hit. hp_cnt is decremented first and then selects the icon to show, so at hp_cnt
    /// 2 icon 1 reappears. At 0 every icon is already shown and nothing changes.
    /// </summary>
    public void HP_Add ()
    {
        if (ShD.hp_cnt == 0)
        {
            return;
        }
        ShD.hp_cnt--;
        ShD.Player_HP[ShD.hp_cnt].renderer.enabled = true;
    }
    /// <summary>
    /// Ends a round, whether cleared or lost: stops the enemy animation, hides the player and both
    /// logos, and shows the start screen. Every beam and bullet is deactivated and reparented to
    /// its owner at a fixed local offset, so the next shot starts from the shooter.
    /// </summary>
    public void ShDOver ()
    {
        ShD.EnemyMove.Stop ();

        ShD.Player.SetActive(false);
        ShD.Logo_Gameover.SetActive (false);
        ShD.Logo_Cleared.SetActive (false);

        ShD.StartScreen.SetActive (true);

        for (int i = 0; i < 10; i++)
        {
            ShD.BeamRed [i].SetActive (false);
            ShD.BeamRed [i].transform.parent = ShD.EnemyRed [i].transform;
            ShD.BeamRed [i].transform.localPosition = new Vector3 (0, -28, 0);

            ShD.BeamPink [i].SetActive (false);
            ShD.BeamPink [i].transform.parent = ShD.EnemyPink [i].transform;
            ShD.BeamPink [i].transform.localPosition = new Vector3 (0, -28, 0);

            ShD.BeamBlue [i].SetActive (false);
            ShD.BeamBlue [i].transform.parent = ShD.EnemyBlue [i].transform;
            ShD.BeamBlue [i].transform.localPosition = new Vector3 (0, -28, 0);

            ShD.BeamGreen [i].SetActive (false);
            ShD.BeamGreen [i].transform.parent = ShD.EnemyGreen [i].transform;
            ShD.BeamGreen [i].transform.localPosition = new Vector3 (0, -28, 0);
        }

        for (int i = 0; i < 4; i++)
        {
            ShD.Bullet[i].SetActive(false);
            ShD.Bullet[i].transform.parent = ShD.Player.transform;
            ShD.Bullet[i].transform.localPosition = new Vector3(0, 20, 0);
        }
    }
    /// <summary>
    /// Steps the same way as CraneMove, at 100 units per second within ±180. It can also overshoot
    /// the limit by one step.
    /// </summary>
    public void PlayerMove (string direction)
    {
        if (direction == "left")
        {
            if (ShD.Player.transform.localPosition.x >= -180f)
            {
                ShD.Player.rigidbody.MovePosition (ShD.Player.transform.position + ShD.Player.transform.right * -100f * Time.deltaTime);
            }
        }
        else if (direction == "right")
        {
            if (ShD.Player.transform.localPosition.x <= 180f)
            {
                ShD.Player.rigidbody.MovePosition (ShD.Player.transform.position + ShD.Player.transform.right * 100f * Time.deltaTime);
            }
        }
        else
        {
            Debug.Log ("Error: direction is [left] or [right]");
        }
    }
    /// <summary>
    /// Fires the four bullets in strict rotation: bullet_num names the next one and runs 0 to 3,
    /// then back to 0. If that bullet is still active nothing is fired and bullet_num waits for it,
    /// though the sound still plays. A fired bullet is unparented, so it flies in world space at
    /// 300 along its up axis instead of following the player.
    /// </summary>
    public void PlayerBullet ()
    {
        AudioController.Play("shooting_attack");

        if (!ShD.Bullet[0].gameObject.activeSelf && ShD.bullet_num == 0)
        {
            ShD.Bullet[0].gameObject.SetActive (true);
            ShD.Bullet[0].transform.parent = null;
            ShD.Bullet[0].rigidbody.velocity = ShD.Bullet[0].transform.up.normalized * 300;
            ShD.bullet_num += 1;
        }
        else if (!ShD.Bullet[1].gameObject.activeSelf && ShD.bullet_num == 1)
        {
            ShD.Bullet[1].gameObject.SetActive (true);
            ShD.Bullet[1].transform.parent = null;
            ShD.Bullet[1].rigidbody.velocity = ShD.Bullet[1].transform.up.normalized * 300;
            ShD.bullet_num += 1;
        }
        else if (!ShD.Bullet[2].gameObject.activeSelf && ShD.bullet_num == 2)
        {
            ShD.Bullet[2].gameObject.SetActive (true);
            ShD.Bullet[2].transform.parent = null;
            ShD.Bullet[2].rigidbody.velocity = ShD.Bullet[2].transform.up.normalized * 300;
            ShD.bullet_num += 1;
        }
        else if (!ShD.Bullet[3].gameObject.activeSelf && ShD.bullet_num == 3)
        {
            ShD.Bullet[3].gameObject.SetActive (true);
            ShD.Bullet[3].transform.parent = null;
            ShD.Bullet[3].rigidbody.velocity = ShD.Bullet[3].transform.up.normalized * 300;
            ShD.bullet_num = 0;
        }
    }
    /// <summary>
    /// Maps a name such as Bullet_2 to Bullet[1] and parents it to the player. Deactivation and the
    /// position reset are left to the caller.
    /// </summary>
    public void ReloadBullet (string bullet)
    {
        if (bullet.Contains ("Bullet_")) {
            int num;
            int.TryParse (bullet.Replace ("Bullet_", string.Empty), out num);

            ShD.Bullet [num - 1].transform.parent = ShD.Player.transform;
        }
    }
    /// <summary>
    /// Passes the collider as the single argument that StartCoroutine accepts with a string method
    /// name.
    /// </summary>
    public void PreEnemyDamage (Collider collider)
    {
        StartCoroutine ("EnemyDamage", collider);
    }
    /// <summary>
    /// Finds the hit enemy from its name: the colour prefix picks the array and the 1-based suffix
    /// picks the slot, so EnemyBlue_4 affects EnemyBlue[3]. The enemy shows the hit sprite for 0.1
    /// s and is then deactivated, which is the state ShD_ClearCheck counts. A collider named
    /// EnemyUFO only sets st09_flg.
    /// </summary>
    public IEnumerator EnemyDamage (Collider collider)
    {
        AudioController.Play("shooting_boom");

        int Enemy_num;
        if (collider.gameObject.name.Contains ("EnemyGreen_"))
        {
            int.TryParse (collider.gameObject.name.Replace ("EnemyGreen_", string.Empty), out Enemy_num);
            ShD.EnemyGreen [Enemy_num - 1].SetSprite ("up08_crara_06");

            yield return new WaitForSeconds (0.1f);

            ShD.EnemyGreen [Enemy_num - 1].SetActive (false);
        }
        else if (collider.gameObject.name.Contains ("EnemyBlue_"))
        {
            int.TryParse (collider.gameObject.name.Replace ("EnemyBlue_", string.Empty), out Enemy_num);
            ShD.EnemyBlue [Enemy_num - 1].SetSprite ("up08_crara_06");
            
            yield return new WaitForSeconds (0.1f);
            
            ShD.EnemyBlue [Enemy_num - 1].SetActive (false);
        }
        else if (collider.gameObject.name.Contains ("EnemyPink_"))
        {
            int.TryParse (collider.gameObject.name.Replace ("EnemyPink_", string.Empty), out Enemy_num);
            ShD.EnemyPink [Enemy_num - 1].SetSprite ("up08_crara_06");
            
            yield return new WaitForSeconds (0.1f);
            
            ShD.EnemyPink [Enemy_num - 1].SetActive (false);
        }
        else if (collider.gameObject.name.Contains ("EnemyRed_"))
        {
            int.TryParse (collider.gameObject.name.Replace ("EnemyRed_", string.Empty), out Enemy_num);
            ShD.EnemyRed [Enemy_num - 1].SetSprite ("up08_crara_06");
            
            yield return new WaitForSeconds (0.1f);
            
            ShD.EnemyRed [Enemy_num - 1].SetActive (false);
        }
        else if (collider.gameObject.name == "EnemyUFO")
        {
            ShD.st09_flg = true;
        }
    }
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the column is 0 to 9. The first active
    /// enemy in that column fires, checked in the order green, blue, pink, red. If all four are
    /// inactive, nothing fires.
    /// </summary>
    public void EnemyFire ()
    {
        int num = UnityEngine.Random.Range (0, 10 );

        if (ShD.EnemyGreen [num].gameObject.activeSelf)
        {
            Order_BeamColor("green", num);
        }
        else if (ShD.EnemyBlue [num].gameObject.activeSelf)
        {
            Order_BeamColor("blue", num);
        }
        else if (ShD.EnemyPink [num].gameObject.activeSelf)
        {
            Order_BeamColor("pink", num);
        }
        else if (ShD.EnemyRed [num].gameObject.activeSelf)
        {
            Order_BeamColor("red", num);
        }
    }
    /// <summary>
    /// Adds the number of active beams, 0 to 40, to beam_cnt without zeroing it first. Repeated
    /// calls therefore accumulate until ShootingReset sets it back to 0.
    /// </summary>
    public void BulletCheck ()
    {
        for (int i = 0; i < 10; i++)
        {
            if (ShD.BeamGreen [i].gameObject.activeSelf)
            {
                ShD.beam_cnt += 1;
            }

            if (ShD.BeamBlue [i].gameObject.activeSelf)
            {
                ShD.beam_cnt += 1;
            }

            if (ShD.BeamPink [i].gameObject.activeSelf)
            {
                ShD.beam_cnt += 1;
            }

            if (ShD.BeamRed [i].gameObject.activeSelf)
            {
                ShD.beam_cnt += 1;
            }
        }
    }
    /// <summary>
    /// Activates and unparents the beam in the given slot, then sends it along the negative of its
    /// own up axis: 80 for green, 100 for blue, 200 for pink and 300 for red. Any other colour only
    /// plays the sound.
    /// </summary>
    private void Order_BeamColor(string color, int num)
    {
        AudioController.Play("shooting_attack");

        if(color == "green")
        {
            ShD.BeamGreen[num].gameObject.SetActive(true);
            ShD.BeamGreen[num].transform.parent = null;
            ShD.BeamGreen[num].rigidbody.velocity = ShD.BeamGreen[num].transform.up.normalized * -80;
        }
        else if(color == "blue")
        {
            ShD.BeamBlue[num].gameObject.SetActive(true);
            ShD.BeamBlue[num].transform.parent = null;
            ShD.BeamBlue[num].rigidbody.velocity = ShD.BeamBlue[num].transform.up.normalized * -100;
        }
        else if(color == "pink")
        {
            ShD.BeamPink[num].gameObject.SetActive(true);
            ShD.BeamPink[num].transform.parent = null;
            ShD.BeamPink[num].rigidbody.velocity = ShD.BeamPink[num].transform.up.normalized * -200;
        }
        else if(color == "red")
        {
            ShD.BeamRed[num].gameObject.SetActive(true);
            ShD.BeamRed[num].transform.parent = null;
            ShD.BeamRed[num].rigidbody.velocity = ShD.BeamRed[num].transform.up.normalized * -300;
        }
    }
    /// <summary>
    /// Parents a beam back to its enemy; Beam_Red_7, for example, goes back under EnemyRed[6]. Its
    /// active state and position are not changed here.
    /// </summary>
    public void ReloadBeam (string beam)
    {
        int num;

        if (beam.Contains ("Beam_Green_"))
        {
			int.TryParse (beam.Replace ("Beam_Green_", string.Empty),out num);
            ShD.BeamGreen [num - 1].transform.parent = ShD.EnemyGreen [num - 1].transform;
        }
        else if (beam.Contains ("Beam_Blue_"))
        {
            int.TryParse (beam.Replace ("Beam_Blue_", string.Empty),out num);
            ShD.BeamBlue [num - 1].transform.parent = ShD.EnemyBlue [num - 1].transform;
        }
        else if (beam.Contains ("Beam_Pink_"))
        {
            int.TryParse (beam.Replace ("Beam_Pink_", string.Empty),out num);
            ShD.BeamPink [num - 1].transform.parent = ShD.EnemyPink [num - 1].transform;
        }
        else if (beam.Contains ("Beam_Red_"))
        {
            int.TryParse (beam.Replace ("Beam_Red_", string.Empty),out num);
            ShD.BeamRed [num - 1].transform.parent = ShD.EnemyRed [num - 1].transform;
        }
    }
    /// <summary>
    /// Each call counts inactive enemies across the four arrays, so all ten of each colour gives
    /// 40. At 40 the round is marked cleared: GameClear starts, or st24_clearflg is raised instead
    /// when st24_flg is set. Below 40 the count is reset, so the next call starts from zero. Once
    /// shooting_clear is true the check does nothing.
    /// </summary>
    public void ShD_ClearCheck ()
    {
        if (!ShD.shooting_clear)
        {
            for (int i = 0; i < 10; i++)
            {
                if (!ShD.EnemyGreen [i].gameObject.activeSelf)
                {
                    ShD.enemy_cnt += 1;
                }

                if (!ShD.EnemyBlue [i].gameObject.activeSelf)
                {
                    ShD.enemy_cnt += 1;
                }

                if (!ShD.EnemyPink [i].gameObject.activeSelf)
                {
                    ShD.enemy_cnt += 1;
                }

                if (!ShD.EnemyRed [i].gameObject.activeSelf)
                {
                    ShD.enemy_cnt += 1;
                }
            }

            if (!ShD.st24_flg && ShD.enemy_cnt == 40)
            {
                Debug.Log ("aaaaaaaaaa");
                ShD.shooting_clear = true;
                StartCoroutine ("GameClear");
            }
            else if (ShD.st24_flg && ShD.enemy_cnt == 40)
            {
                ShD.st24_clearflg = true;
                ShD.shooting_clear = true;
            }
            else
            {
                ShD.enemy_cnt = 0;
            }
        }
    }
}
