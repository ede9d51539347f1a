/*
 * Spawns a green touch particle effect at the first touch while ParticleFlg is set. Update passes
 * touch phases to PartycleStart, whose counter emits on every third call. Each effect is parented
 * to ParticleCamera and destroyed after its start lifetime.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour {
	int ParticleCnt;
	int ParticleOnCnt;
	GameObject ParticleCamera;
	GameObject[] ParticleObj = new GameObject[10];
	public bool ParticleFlg;
	// Use this for initialization
	void Start () {
		ParticleFlg = true;
		ParticleCamera = GameObject.Find("ParticleCamera");
	}
	
	// Update is called once per frame
	void Update () {
		if(ParticleFlg) {
			if(Input.touchCount != 0) {
				if(Input.GetTouch(0).phase == TouchPhase.Began) {
					// Setting the counter to 2 makes the increment reach 3, so an effect appears
					// as soon as a touch begins; a cancelled touch resets the counter to 0.
					ParticleCnt = 2;
					PartycleStart();
				}
				if(Input.GetTouch(0).phase == TouchPhase.Moved) {
					PartycleStart();
				}
				if(Input.GetTouch(0).phase == TouchPhase.Canceled) {
					ParticleCnt = 0;
				}
			}
		}
		
	}
	void PartycleStart() {
		// The counter runs 3, 4 … 19, then 20 wraps to 1, so effects appear at counts 3, 6, 9, 12,
		// 15 and 18.
		if(ParticleCnt<20) {
			ParticleCnt++;
			if(ParticleCnt==20) { ParticleCnt = 1;
			}
			if(ParticleCnt%3==0) {
			ParticleOnCnt++;
			ParticleObj[ParticleOnCnt-1] = (GameObject)Resources.Load("TouchEffect");
			ParticleObj[ParticleOnCnt-1].renderer.sortingOrder = 1;
			// The touch position is converted to world space and the effect is placed at z = -50.
			Vector3 ClickPosScr = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y,-50f));
			ParticleObj[ParticleOnCnt-1].transform.position = new Vector3(ClickPosScr.x,ClickPosScr.y,-50);
			ParticleObj[ParticleOnCnt-1] = (GameObject)Instantiate(ParticleObj[ParticleOnCnt-1]);
			ParticleObj[ParticleOnCnt-1].particleSystem.startColor = new Color(0.1f, 0.5f, 0.1f);
			ParticleObj[ParticleOnCnt-1].transform.parent = ParticleCamera.transform;
			ParticleObj[ParticleOnCnt-1].name = "TouchEffect" + ParticleOnCnt;
			ParticleObj[ParticleOnCnt-1].particleSystem.Play();
			Destroy(ParticleObj[ParticleOnCnt-1], ParticleObj[ParticleOnCnt-1].particleSystem.startLifetime);
			// ParticleOnCnt cycles through the ten array slots, and after the tenth effect the
			// next one reuses slot 0.
			if(ParticleOnCnt==ParticleObj.Length) { ParticleOnCnt = 0; }
			}
		}
	}
}
