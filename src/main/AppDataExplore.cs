using System;
using java.util;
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
		public int exploreMode_;
		public int explorePos_;
		public int exploreEnemy_;
		/** 0番が魔女, 続いて敵 */
		public Vector<ObjectBase> exploreObjects_ = new Vector<ObjectBase>();
		public Vector magics_ = new Vector();
		public Vector damage_ = new Vector();
		public Vector enemyGift_ = new Vector();
		public Vector treasureaGift_ = new Vector();

		/** 探索を始める */
		public void StartExplore(int area, int stage)
		{
			exploreArea_ = area;
			exploreStage_ = stage;
			exploreMode_ = 1;
			explorePos_ = 0;
		}

		/** 探索を終える */
		public void endExplore(int area, int stage)
		{
		}

		/** 魔法の大きさ */
		public int GetattackSize(int status)
		{
			return status;
		}

		/** 魔法を撃てるまでのフレーム数 */
		public int GetattackWait(int size)
		{
			return size;
		}
	}
}
