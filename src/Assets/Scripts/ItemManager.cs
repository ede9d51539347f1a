/*
 * Keeps four on-screen item slots in step with picked-up items. Start finds the slots, and
 * ActiveFalse hides them all a moment later. ItemGet moves a tapped scene item into the first
 * hidden slot. UseItem, through the Push handlers, passes the chosen slot's sprite name on to
 * Manager and BtnManager. SpriteName stores each slot's name, and the two disable methods match
 * against it.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour {
	
	GameObject     Manager;
	GameObject     BtnManager;
	BtnManager     BM;

	bool ItemBoxFlg;

	int StageItem;	

	/// <summary>
	/// A slot sprite's enabled flag marks whether the slot is occupied: disabled means empty.
	/// </summary>
	UISprite[] UseItemSprite = new UISprite[4];	
	GameObject[] UseItemObj = new GameObject[4];	
	string[] SpriteName = new string[4];


	/// <summary>
	/// ItemEmpty takes the lowest empty slot index from UseItemViewDisable and goes up by one on
	/// each ItemGet.
	/// </summary>
	int ItemEmpty;
	int ItemBoxCnt;
	string ItemName;

	public bool  ResetBtn;

	void Awake (){
	}

	void Start () {
		Manager = GameObject.Find("Manager");
		BtnManager = GameObject.Find("BtnManager");
		BM         = GameObject.Find("BtnManager").GetComponent<BtnManager>();

		//アイテムスロットのスプライトを持ってくる
		for(int a=0; a<UseItemSprite.Length; a++){
			// Slots are found by the names UseItem1 to UseItem4, so array index a holds slot a+1.
			UseItemSprite[a] = GameObject.Find ("UseItem"+(a+1)).GetComponent<UISprite>();
			UseItemObj[a] = GameObject.Find ("UseItem"+(a+1));
		}
		//FLGをFALSEに
		Invoke("ActiveFalse",0.002f);
	}

	//使用アイテム関数
	public void UseItem (int UseItemNum) {
		// UseItemNum counts from 1, so Push1 reads index 0; pressing an empty slot does nothing.
		if(UseItemSprite[UseItemNum-1].enabled){
			SpriteName[UseItemNum-1] = UseItemSprite[UseItemNum-1].GetAtlasSprite().name;
			Manager.SendMessage("UseItem", SpriteName[UseItemNum-1]);

		BtnManager.SendMessage("UseItemFrame", UseItemNum);
		}
	}

	//使用したアイテムのスロットを非表示に
	public void UseItemViewDisable(string UseItemName){
		bool flg = false;
		for(int a=0; a<UseItemSprite.Length; a++){
			// Every slot with a matching name is cleared, so duplicates of one item all disappear.
			// The same pass records the lowest disabled slot once, through flg.
			if(UseItemName==SpriteName[a]) {
				SpriteName[a] = string.Empty;
				UseItemSprite[a].enabled = false;
				BtnManager.SendMessage("FrameChange", a+1);

			}
			if((UseItemSprite[a].enabled == false) && flg == false ){
				flg = true;
				ItemEmpty = a;
			}
		}	
	}		

	//使用したアイテムのスロットを非表示に
	public void UseItemFrameDisable(string UseItemName){
		for(int a=0; a<UseItemSprite.Length; a++){
			if(SpriteName[a] == UseItemName) {
				BtnManager.SendMessage("UseItemFrame", a+1);
			}
		}
	}		

	
	///<summary>
	///アイテム取得関数。スプライトを使用スロットに転用して使用スロットからアイテムを使用する。
	///【UseItemSprite[i].enabled】がfalseだったら、その使用スロットにアイテムを入れる。
	///全ての【UseItemSprite[i].enabled】がtrueだったら使用スロットは全て塞がれている状態。空スロットがない状態。
	///</summary>
	public void ItemGet (int MessageArgment) {
		AudioController.Play("item_get");

		// The scene item must be named "Item" plus the argument, so ItemGet(3) looks for "Item3".
		// Its current sprite name is then saved to PlayerPrefs under that same key.
		tk2dSprite ItemSprColl = GameObject.Find("Item"+MessageArgment).GetComponent<tk2dSprite>();
		ItemSprColl.gameObject.Disable ();

		string TakenItemName = ItemSprColl.GetCurrentSpriteDef().name;

		PlayerPrefs.SetString("Item" + MessageArgment, TakenItemName);
		

		Debug.Log(TakenItemName);
		// Fills the lowest-numbered empty slot and stops; if all four are enabled, no slot
		// changes.
		for(int i=0; i<UseItemSprite.Length; i++){
			if(UseItemSprite[i].enabled == false){
				if(i<UseItemSprite.Length){
					UseItemSprite[i].enabled = true;

					UseItemSprite[i].spriteName = TakenItemName;
					
					SpriteName[i] = TakenItemName;

					UseItemSprite[i].spriteName = SpriteName[i];

					UseItemSprite[i].enabled = true;
					UseItemSprite[i].MakePixelPerfect();
					
					// After pixel-perfect sizing, the longer side is set to 64 with the aspect
					// kept, then the ratio is freed again: a 32x128 sprite becomes 16x64, and a
					// 100x50 sprite becomes 64x32.
					float SpriteHeight = UseItemSprite[i].localSize.y;
					float SpriteWidth  = UseItemSprite[i].localSize.x;
					if(SpriteHeight > SpriteWidth){
					UseItemSprite[i].keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
					UseItemSprite[i].height = 64;
					UseItemSprite[i].keepAspectRatio = UIWidget.AspectRatioSource.Free;
					}else{
					UseItemSprite[i].keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
					UseItemSprite[i].width = 64;
					UseItemSprite[i].keepAspectRatio = UIWidget.AspectRatioSource.Free;
					}

					// The touch area is fixed at 64 by 67 whatever the icon's shape.
					UseItemSprite[i].GetComponent<BoxCollider2D>().size=new Vector3(64,67,0);
					break;
				}
			}
		}
		ItemEmpty++;
	}




	//スロットボタンが押されたら
	public void Push1(){
		Debug.Log ("ItemPush01");
		UseItem(1);
		
	}
	public void Push2(){
		Debug.Log ("ItemPush02");
		UseItem(2);
	}
	public void Push3(){
		Debug.Log ("ItemPush03");
		UseItem(3);

	}
	public void Push4(){
		Debug.Log ("ItemPush04");
		UseItem(4);

	}

	/// <summary>
	/// Invoked 0.002 seconds after Start, so every slot begins empty.
	/// </summary>
	void ActiveFalse(){
		for(int a=0; a<UseItemSprite.Length; a++){
			UseItemSprite[a].enabled = false;
		}
	}
}
