using System.Collections.Generic;

/// <summary>
/// シナリオリスト（シーンで設定）
/// Charactor が "End" の行が最後の行の目印
/// </summary>
[System.Serializable]
public class TextList {
	public List<Param> Data = new List<Param>();

	[System.Serializable]
	public class Param {
		public string Charactor;
		public string Text;
	}
}
