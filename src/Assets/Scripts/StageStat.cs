/// <summary>
/// 現在表示中の部屋（Bg01～Bg08）
/// </summary>
public class StageStat {
	/// <summary>
	/// Every caller shares this single instance, so a state set anywhere is read everywhere.
	/// </summary>
	public static readonly StageStat Stage = new StageStat();

	/// <summary>
	/// Stays 0 until it is set.
	/// </summary>
	int StageState;

	public void SetStageState(int state) {
		StageState = state;
	}

	public int GetStageState() {
		return StageState;
	}
}
