/// <summary>
/// テスト用フラグ
/// </summary>
[System.Flags]
public enum TestFlg {
	None       = 0,
	DoorTapFlg = 1,
	UnnkoFlg   = 2,
}
