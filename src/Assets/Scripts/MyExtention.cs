/*
 * Toggles a component's whole GameObject, or only its renderer and collider, so the object stays
 * active and its scripts keep running.
 */
using UnityEngine;

/// <summary>
/// コンポーネントの表示切替
/// Disable/Enable はオブジェクトをアクティブのまま、レンダラーとコライダーだけを切る
/// </summary>
public static class MyExtention {
	public static void SetActive(this Component component, bool value) {
		component.gameObject.SetActive(value);
	}

	public static void Disable(this GameObject obj) {
		Show(obj, false);
	}

	public static void Enable(this Component component) {
		Show(component.gameObject, true);
	}

	/// <summary>
	/// A missing renderer or collider is skipped rather than touched.
	/// </summary>
	static void Show(GameObject obj, bool value) {
		if (obj.renderer != null) obj.renderer.enabled = value;
		if (obj.collider != null) obj.collider.enabled = value;
	}
}
