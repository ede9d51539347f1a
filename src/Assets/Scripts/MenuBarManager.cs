/*
 * Toggles the menu overlay when the menu bar is tapped, hiding ads as it opens and bringing them
 * back as it closes. AdState is read once in Start and decides which ad messages go to BarManager.
 * The bar's collider turns on only 13 seconds after Start.
 */
using UnityEngine;

public class MenuBarManager : MonoBehaviour {

		public tk2dSprite MenubarSprite;
		public bool MenubarFlg;
		public tk2dSprite MenubarBtnSprite;
		public GameObject MenuBg;
		public GameObject AdWebViewIcon;
		public GameObject AdHeaderBanner;
		public GameObject BarManager;
		public int AdState;


		void Start () {
			AdState = PlayerPrefs.GetInt("adEnable");
			Invoke ("BtnColliderStart", 13f);
		}

		void BtnColliderStart() {
			collider.enabled = true;
		}
			
		void OnMouseDown () {
				if (MenubarFlg==false) {
					// AdState works as a code: any value of 1 or more toggles the web view icon, 1
					// or 3 the top ad, and 2 or 3 the bottom ad; 0 touches no ads.
					if(AdState >= 1) {
						BarManager.SendMessage("AdWEbViewIconOff");
					}
					if(AdState == 1 || AdState == 3) {
						BarManager.SendMessage("AdViewTopOff");
					}
					if(AdState == 2 || AdState == 3) {
						BarManager.SendMessage("AdViewBottomOff");
					}
					MenubarBtnSprite.collider.enabled = false;
					// The button sprite is fully opaque while the menu is open and drops to 0.265
					// alpha when it closes.
					MenubarBtnSprite.color = new Color(MenubarBtnSprite.color.r, 
					                                   MenubarBtnSprite.color.g, 
					                                   MenubarBtnSprite.color.b, 
					                                   1f);
					MenuBg.SetActive(true);
					MenubarFlg = true;
				} else if (MenubarFlg==true) {
					if(AdState >= 1) {
						BarManager.SendMessage("AdWEbViewIconOn");
					}
					if(AdState == 1 || AdState == 3) {
						BarManager.SendMessage("AdViewTopOn");
					}
					if(AdState == 2 || AdState == 3) {
						BarManager.SendMessage("AdViewBottomOn");
					}
					MenubarBtnSprite.collider.enabled = false;
					MenubarBtnSprite.color = new Color(MenubarBtnSprite.color.r, 
					                                   MenubarBtnSprite.color.g, 
					                                   MenubarBtnSprite.color.b, 
					                                   0.265f);
					MenuBg.SetActive(false);
					MenubarFlg = false;
				}                 
		}
}
