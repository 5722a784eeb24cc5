namespace data {
	using System;
	using main;

	// クエストの出来事 = ステージに置く敵 (quest.txt の1行). 読み込むと areaData_[エリア].events_[ステージ] に入る.
	// 列 (TAB区切り): id, エリア, ステージ, 敵(キャラクターID), 種類(0 通常, 2 ボス), 位置X, 出現位置,
	//   HP, 攻撃力, 防御力, 攻撃回数, 経験値, お金
	public class QuestData {
		public const int ENEMYSTATUS_HP = 0;
		public const int ENEMYSTATUS_ATTACK = 1;
		public const int ENEMYSTATUS_DEFENSE = 2;
		public const int ENEMYSTATUS_ATTACK_NUM = 3;

		public int id_;
		public int area_;
		public int stage_;
		public int enemy_;
		public int type_;
		public int[] enemyStatus_ = new int[4];
		public int exp_;
		public int money_;
		private int position_;
		private int triggerPosition_;

		public QuestData(int index, string line) {
			string[] s = line.Split('\t');
			id_ = int.Parse(s[0]);
			area_ = int.Parse(s[1]);
			stage_ = int.Parse(s[2]);
			enemy_ = int.Parse(s[3]);
			type_ = int.Parse(s[4]);
			position_ = int.Parse(s[5]);
			triggerPosition_ = int.Parse(s[6]);
			enemyStatus_[ENEMYSTATUS_HP] = int.Parse(s[7]);
			enemyStatus_[ENEMYSTATUS_ATTACK] = int.Parse(s[8]);
			enemyStatus_[ENEMYSTATUS_DEFENSE] = int.Parse(s[9]);
			enemyStatus_[ENEMYSTATUS_ATTACK_NUM] = int.Parse(s[10]);
			exp_ = int.Parse(s[11]);
			money_ = int.Parse(s[12]);
			AppData.GetInstance().areaData_[area_].AddEvent(stage_, this);
		}

		// ステージ開始時の画面上のX座標
		public int GetPosition() {
			return position_;
		}

		// 探索位置 (explorePos_) がここまで来ると現れる
		public int GetTriggerPosition() {
			return triggerPosition_;
		}
	}
}
