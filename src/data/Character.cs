namespace data {
	using System;
	using main;

	// キャラクター (charas.txt の1行).
	// 列 (TAB区切り): id, 名前, フラグ, 属性, 敵セブ, 敵オフセットX,
	//   ステータス(HP,MP,防御,魔力,回復,ファイア,アクア,サンダー のカンマ区切り), 次のレベルまでの経験値, 装備杖(装備ID, なしは-1)
	// フラグ: 1 = 敵, 2 = ボス. 属性: 0 ファイア, 1 アクア, 2 サンダー.
	public class Character {
		public static string[] ENEMY_ATTRIBUTE_NAME = { "ファイア", "アクア", "サンダー" };
		private const int STATUS_NUM = 8;

		public int id_;
		public string name_ = string.Empty;
		private int flag_;
		public int attribute_;
		private int enemySeb_;
		private int enemyOffsetX_;
		public int[] status_ = new int[STATUS_NUM];
		public int[] witchExp_ = new int[3];		// [0] 今の経験値, [1] 次のレベルに必要な経験値, [2] 累計経験値
		public int equipCane_ = -1;

		public Character(int id) {
			id_ = id;
		}

		public Character(int index, string line) {
			string[] s = line.Split('\t');
			id_ = int.Parse(s[0]);
			name_ = s[1];
			flag_ = int.Parse(s[2]);
			attribute_ = int.Parse(s[3]);
			enemySeb_ = int.Parse(s[4]);
			enemyOffsetX_ = int.Parse(s[5]);
			string[] st = s[6].Split(',');
			for (int i = 0; i < STATUS_NUM; i++) {
				status_[i] = int.Parse(st[i]);
			}
			witchExp_[1] = int.Parse(s[7]);
			equipCane_ = int.Parse(s[8]);
		}

		public bool Check(int flag) {
			return (flag_ & flag) != 0;
		}

		// ステータス (杖の分を含む)
		public int GetStatus(int index) {
			return status_[index] + GetequipBonus(index);
		}

		// 装備している杖のステータス
		public int GetequipBonus(int index) {
			EquipmentData[] list = AppData.GetInstance().equipmentData_;
			if (equipCane_ < 0 || list == null || equipCane_ >= list.Length || list[equipCane_] == null) {
				return 0;
			}
			return list[equipCane_].status_[index];
		}

		public int GetEnemySeb() {
			return enemySeb_;
		}

		public int GetEnemyOffsetX() {
			return enemyOffsetX_;
		}
	}
}
