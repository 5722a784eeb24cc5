// Stand-in for the maker's framework (kairo.unity.data.lobi): one score sent to the ranking service.
namespace kairo.unity.data.lobi {
	public class LobiScore {
		public int ranking_;		// ランキング番号
		public long score_;
		public bool global_;		// 送ったときの IsGlobal()

		public LobiScore(int ranking, long score, bool global) {
			ranking_ = ranking;
			score_ = score;
			global_ = global;
		}
	}
}
