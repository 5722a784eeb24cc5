using System;
using java.util;
using data;
using form;
using game;

namespace main
{
	//==============================
	// <T>探索(クエスト)のデータ.</T>
	//==============================
	public partial class AppData
	{
		public int exploreArea_;
		public int exploreStage_;
		/** 1 開始, 2 探索・戦闘, 5 宝箱, 6 ゲームオーバー, 7 クリア */
		public int exploreMode_;
		/** 進んだ距離(ドット) */
		public int explorePos_;
		/** ステージの敵の数 */
		public int exploreEnemy_;
		/** 0番が魔女, 続いて敵, 宝箱 */
		public Vector<ObjectBase> exploreObjects_ = new Vector<ObjectBase>();
		/** 飛んでいる魔法(Magics) */
		public Vector magics_ = new Vector();
		/** ダメージ表示 int[]{x, y, ダメージ, フレーム, ずれ, 数字の種類, ボーナス, ボーナスの小数} */
		public Vector damage_ = new Vector();
		/** 敵が落としたお金 int[]{x, y, 金額, フレーム, 高さ, -, 距離, スクロール, 絵} */
		public Vector enemyGift_ = new Vector();
		/** 宝箱の中身 int[]{x, y, 種類, 数, フレーム, 横, 高さ, -, 絵} */
		public Vector treasureaGift_ = new Vector();

		/** 探索を始める: 魔女とステージの敵, 終わりの宝箱を置く */
		public void StartExplore(int area, int stage)
		{
			exploreArea_ = area;
			exploreStage_ = stage;
			exploreMode_ = 1;
			explorePos_ = 0;
			exploreObjects_.RemoveAllElements();
			exploreObjects_.AddElement(new Witch());
			AreaData a = areaData_[area];
			bool boss = false;
			foreach (QuestData q in a.events_[stage]) {
				exploreObjects_.AddElement(new Enemy(q));
				boss |= q.type_ == 2;
			}
			exploreEnemy_ = a.events_[stage].Length;
			exploreObjects_.AddElement(new Gift(a.treasure_[stage][0], a.treasure_[stage][1], a.GetExploreLength(stage)));
			if (boss) {
				// ボスを倒すとクリアになる印
				exploreObjects_.AddElement(new Gift(2, 0, 0));
			}
		}

		/** 探索を終える: 次のステージかエリアを見つけ, ハイスコアを更新してセーブする */
		public void endExplore(int area, int stage)
		{
			AreaData a = areaData_[area];
			if (stage + 1 < a.GetStageNum()) {
				a.arrivalStage_ = Math.Max(a.arrivalStage_, stage + 2);
			} else if (area + 1 < areaData_.Length) {
				areaData_[area + 1].Find();
			}
			string where = a.name_ + " " + (stage + 1);
			if (sysSave_.lngs[SYSSAVEL_HIGHSCORE] < QuestForm.logTotalDamage_) {
				sysSave_.lngs[SYSSAVEL_HIGHSCORE] = QuestForm.logTotalDamage_;
				sysSave_.strs[0] = where;
				system.lobi.MyLobi.GetInstance().SendScore();
			}
			int money = ((QuestForm) frmQuest_).addMoney_;
			if (sysSave_.lngs[SYSSAVEL_MONEY_HIGHSCORE] < money) {
				sysSave_.lngs[SYSSAVEL_MONEY_HIGHSCORE] = money;
				sysSave_.strs[1] = where;
			}
			SaveGame();
			SaveSystem();
		}

		/** 魔法の大きさ(ドット) */
		public int GetattackSize(int status)
		{
			return Clamp(20 + status * 2, 20, 64);
		}

		/** 撃った魔法をまた撃てるまでのフレーム数 */
		public int GetattackWait(int size)
		{
			return size / 2;
		}
	}
}
