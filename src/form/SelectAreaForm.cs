using System;
using kairo.unity.surface;
using kairo.unity.ui;
using main;
using surface;

namespace form
{
	//==============================
	// <T>エリア選択.</T>
	// 
	// 見つけたエリアを並べ、選んだエリアを save_.ints[8] にしてステージ選択へ進む. 戻るで街へ.
	//==============================
	public class SelectAreaForm : MyFormBase
	{
		private int[] areas_;		//見つけたエリアのID
		private int select_;

		public SelectAreaForm() : base(AppData.FORMID_SELECTAREA)
		{
		}

		public override string ToString()
		{
			return "SelectAreaForm:" + select_;
		}

		public override bool Init()
		{
			base.Init();
			canvas_.SetBackground(Graphics.GetColorOfRGB(255, 255, 255));
			java.util.Vector v = new java.util.Vector();
			foreach (data.AreaData a in apdat_.areaData_) {
				if (a != null && a.found_) {
					v.AddElement(new java.lang.JInteger(a.id_));
				}
			}
			areas_ = Util.IntegerVectorToIntAry(v);
			select_ = AppData.ClampMin(Util.Search(areas_, apdat_.save_.ints[8]), 0);
			SetSoftLabel(AppData.softLabels_[3], AppData.softLabels_[0]);
			return true;
		}

		public override bool Update()
		{
			base.Update();
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			apdat_.PlayBgm(AppData.RESSOUND_BGM_MAIN_02);
			if (canvas_.CheckKeyRepeat(1 << GameView.KEYID_UP)) {
				select_ = (select_ + areas_.Length - 1) % areas_.Length;
			}
			if (canvas_.CheckKeyRepeat(1 << GameView.KEYID_DOWN)) {
				select_ = (select_ + 1) % areas_.Length;
			}
			if (canvas_.CheckKeyPulse(1 << GameView.KEYID_SELECT)) {
				apdat_.PlaySe(AppData.RESSOUND_SE_BUTTON);
				apdat_.save_.ints[8] = areas_[select_];
				return formMan_.ChangeCurrentForm(apdat_.frmSelectStage_);
			}
			if (apdat_.IsPushSoftLabel(3)) {
				apdat_.PlaySe(AppData.RESSOUND_SE_BUTTON);
				return formMan_.ChangeCurrentForm(apdat_.frmSelect_);
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			int w = view_.GetGameWidth();
			g.SetColor(0, 0, 0);
			g.FillRect(0, 0, w, view_.GetGameHeight());
			apdat_.DrawTopBar(g, true, true);
			// 戻るボタン
			short[] r = apdat_.resCom_.seb[48].GetBoundingRect(0);
			apdat_.resCom_.DrawSeb(g, 0, AppData.VIEW_Y, 48, 0);
			GameView.AddTouch(g, GameView.ID_KEYCLICK, 0, AppData.VIEW_Y, r[2], r[3], GameView.KEYID_SOFT1, TouchOption.Create().Margin(0, 10, 10, 10));
			g.SetColor(AppData.COLOR_WHITE);
			g.DrawString(LT("どこへ行く？"), w / 2, AppData.VIEW_Y + 10, 2);
			for (int i = 0; i < areas_.Length; i++) {
				data.AreaData a = apdat_.areaData_[areas_[i]];
				int y = AppData.VIEW_Y + 50 + i * 40;
				GameView.AddTouch(g, GameView.ID_AREASELECT, 20, y, w - 40, 34, GameView.VALUE_AREASELECT | i);
				g.SetColor(i == select_ ? AppData.COLOR_AQUA : AppData.COLOR_WHITE);
				g.DrawString((i == select_ ? "▶" : "　") + a.name_, 30, y + 4);
				g.DrawString(LT("ステージ <0>/<1>", a.arrivalStage_ + "\t" + a.GetStageNum()), 54, y + 18);
			}
		}

		public override void SetTouchValue(int type, int value)
		{
			if ((type & 0xffff0000) == GameView.VALUE_AREASELECT) {
				select_ = value;
			}
		}

		public override int GetTouchValue(int type, int index)
		{
			if ((type & 0xffff0000) == GameView.VALUE_AREASELECT) {
				return select_;
			}
			return base.GetTouchValue(type, index);
		}
	}
}
