namespace data {
	using System;

	// エリア (areas.txt の1行).
	// 列 (TAB区切り): id, 名前, ステージ0, ステージ1, ...
	//   ステージ = 長さ,宝の種類,宝の数,エンディング(1/0) (カンマ区切り). 宝の種類: 3 お金, 4 経験値, 5 クリスタル.
	// 置く敵は quest.txt (QuestData) から events_ に入る.
	public class AreaData {
		// 記録 (stageDetail_[ステージ][n], areaDetail_[n])
		public const int DETAIL_COUNT = 0;			// 挑戦回数
		public const int DETAIL_CLEAR_COUNT = 1;	// クリア回数
		public const int DETAIL_LOSECOUNT = 2;		// 失敗回数
		public const int DETAIL_SUBJUGATION = 3;	// 倒した敵の数
		public const int DETAIL_HIGH_EXP = 4;		// 1回の最高経験値
		public const int DETAIL_HIGH_MONEY = 5;		// 1回の最高金額
		public const int DETAIL_END = 6;
		// ベストスコア (stageTotalDamage_[ステージ][n])
		public const int VEST_NUM = 0;				// 何回目の挑戦か
		public const int VEST_TOTAL = 1;			// 総ダメージ
		// 宝の種類 (Gift の baseType_ と同じ)
		public const int TREASURE_MONEY = 3;
		public const int TREASURE_EXP = 4;
		public const int TREASURE_CRYSTAL = 5;

		public int id_;
		public string name_;
		public bool found_;					// 見つけたエリア
		public int arrivalStage_;			// 選べるステージの数
		public QuestData[][] events_;		// ステージごとの敵
		public int[][] treasure_;			// ステージごとの宝 {種類, 数}
		public int[][] stageDetail_;
		public int[] areaDetail_ = new int[DETAIL_END];
		public int[][] stageTotalDamage_;
		private int[] length_;
		private bool[] ending_;

		public AreaData(int index, string line) {
			string[] s = line.Split('\t');
			id_ = int.Parse(s[0]);
			name_ = s[1];
			int stageNum = s.Length - 2;
			length_ = new int[stageNum];
			ending_ = new bool[stageNum];
			treasure_ = new int[stageNum][];
			events_ = new QuestData[stageNum][];
			stageDetail_ = new int[stageNum][];
			stageTotalDamage_ = new int[stageNum][];
			for (int i = 0; i < stageNum; i++) {
				string[] st = s[2 + i].Split(',');
				length_[i] = int.Parse(st[0]);
				treasure_[i] = new int[] { int.Parse(st[1]), int.Parse(st[2]) };
				ending_[i] = st[3] == "1";
				events_[i] = new QuestData[0];
				stageDetail_[i] = new int[DETAIL_END];
				stageTotalDamage_[i] = new int[2];
			}
			// 最初のエリアだけ始めから行ける
			if (id_ == 0) {
				Find();
			}
		}

		// エリアを見つける
		public void Find() {
			found_ = true;
			if (arrivalStage_ == 0) {
				arrivalStage_ = 1;
			}
		}

		public int GetStageNum() {
			return length_.Length;
		}

		// ステージの長さ (ドット)
		public int GetExploreLength(int stage) {
			return length_[stage];
		}

		// クリアするとエンディングになるステージか
		public bool IsEnding(int stage) {
			return ending_[stage];
		}

		// ベストスコアの更新
		public void SetStageTotalDamage(int stage, int num, int total) {
			if (stageTotalDamage_[stage][VEST_TOTAL] < total) {
				stageTotalDamage_[stage][VEST_NUM] = num;
				stageTotalDamage_[stage][VEST_TOTAL] = total;
			}
		}

		internal void AddEvent(int stage, QuestData q) {
			QuestData[] list = events_[stage];
			QuestData[] n = new QuestData[list.Length + 1];
			Array.Copy(list, n, list.Length);
			n[list.Length] = q;
			events_[stage] = n;
		}
	}
}
