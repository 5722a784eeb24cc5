namespace data {
	using System;

	// イベント (events.txt の1行). AppData.ExecEvent が一度だけ会話を見せる.
	// 列 (TAB区切り): id, キャラクター(会話に出るキャラクターID, なしは-1), 名前(strtbl.txt の番号), メッセージ(evtmsgs.txt の番号のカンマ区切り, 1つが1ページ)
	// strtbl.txt は '|' 区切りの名前の表.
	public class EventData {
		private static string[] strTbl_ = new string[0];

		public int id_;
		public int chara_;
		public string name_;
		public int[] msgs_;

		public EventData(string line) {
			string[] s = line.Split('\t');
			id_ = int.Parse(s[0]);
			chara_ = int.Parse(s[1]);
			int n = int.Parse(s[2]);
			name_ = (n >= 0 && n < strTbl_.Length) ? strTbl_[n] : string.Empty;
			string[] m = s[3].Split(',');
			msgs_ = new int[m.Length];
			for (int i = 0; i < m.Length; i++) {
				msgs_[i] = int.Parse(m[i]);
			}
		}

		public static void LoadStringTable(string text) {
			strTbl_ = text.Split('|');
			for (int i = 0; i < strTbl_.Length; i++) {
				strTbl_[i] = strTbl_[i].Trim();
			}
		}
	}
}
