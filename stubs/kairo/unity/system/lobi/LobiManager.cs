// Stand-in for the maker's framework (kairo.unity.system.lobi): the ranking service (Lobi); keeps the scores it is sent.
namespace kairo.unity.system.lobi {
	using System.Collections.Generic;
	using kairo.unity.data.lobi;

	public class LobiManager {
		protected static LobiManager instance_;
		private static List<LobiScore> sent_ = new List<LobiScore>();

		/** 送るスコア: {ランキング番号, スコア} の並び */
		protected virtual long[][] GetScoreList() {
			return new long[0][];
		}
		protected virtual bool IsGlobal() {
			return false;
		}
		/** GetScoreList() のスコアをランキングへ送る */
		public void SendScore() {
			long[][] list = GetScoreList();
			if (list == null) {
				return;
			}
			bool global = IsGlobal();
			lock (sent_) {
				foreach (long[] s in list) {
					sent_.Add(new LobiScore((int) s[0], s[1], global));
				}
			}
		}
		/** これまでに送られたスコア(古い順) */
		public static LobiScore[] GetSentScores() {
			lock (sent_) {
				return sent_.ToArray();
			}
		}
	}
}
