// Stand-ins for the ad services (AdManager, AdWebViewMenu, ActPackage, the ad bar BarManager and the ad icon
// AdWebViewIcon): nothing is shown; each call is written to the host's log and kept as state.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public static bool IsAd;
	/// <summary>The AdManager object of the scene, if there is one.</summary>
	public static AdManager Instance { get { return FindObjectOfType<AdManager>(); } }

	void Ad(string call, string arg) { Host.Output("ad: " + call + (arg == "" ? "" : " " + arg)); }
	public void BannerShow(string id) { Ad("BannerShow", id); }
	public void BannerHide(string id) { Ad("BannerHide", id); }
	public void IconShow(string id) { Ad("IconShow", id); }
	public void IconHide(string id) { Ad("IconHide", id); }
	public void IconHide(string[] ids) { Ad("IconHide", string.Join(",", ids)); }
	public void RectangleShow(string id) { Ad("RectangleShow", id); }
	public void RectangleHide(string id) { Ad("RectangleHide", id); }
	public void NendBannerShow(string id) { Ad("NendBannerShow", id); }
	public void NendBannerHide(string id) { Ad("NendBannerHide", id); }
	public void InterstitialShow() { Ad("InterstitialShow", ""); }
	public void GoodAdShow() { Ad("GoodAdShow", ""); }
}

/// <summary>The hint web view of the menu.</summary>
public class AdWebViewMenu : MonoBehaviour
{
	public int Stage;
	public bool Visible;
	public void HintShow(int stage) { Stage = stage; Host.Output("ad: hint page for stage " + stage); }
	public void SetVisibilityOn() { Visible = true; Host.Output("ad: hint " + Stage + " shown"); }
	public void SetVisibilityOff() { Visible = false; Host.Output("ad: hint " + Stage + " hidden"); }
}

/// <summary>The promotion panel of the title screen; the scene says whether it has one to show.</summary>
public class ActPackage : MonoBehaviour
{
	public bool Available;
	public bool EnableDisplay() { return Available; }
	public void Display() { Host.Output("ad: promo shown"); }
	public void Close() { Host.Output("ad: promo closed"); }
}

/// <summary>The ad bar: records the ad views it is told to switch.</summary>
public class BarManager : MonoBehaviour
{
	void Bar(string m) { Host.Output("ad: " + m); }
	void AdWEbViewIconOff() { Bar("AdWEbViewIconOff"); }
	void AdWEbViewIconOn() { Bar("AdWEbViewIconOn"); }
	void AdViewTopOff() { Bar("AdViewTopOff"); }
	void AdViewTopOn() { Bar("AdViewTopOn"); }
	void AdViewBottomOff() { Bar("AdViewBottomOff"); }
	void AdViewBottomOn() { Bar("AdViewBottomOn"); }
}

/// <summary>The ad icon.</summary>
public class AdWebViewIcon : MonoBehaviour
{
	void iconDestory() { Host.Output("ad: iconDestory"); }
}
