/*
 * Searches the scene for a T on every access, and creates a GameObject named after the type when
 * none is found.
 */
using UnityEngine;

/// <summary>
/// シーンに一つだけあるオブジェクト。無ければ作る
/// </summary>
public class Singleton<T> where T : MonoBehaviour, new() {
	public static T Instance {
		get {
			T instance = Object.FindObjectOfType<T>();
			if (instance == null) {
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}
}
