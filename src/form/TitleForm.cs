using System;
using kairo.common.cfg;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using surface;

namespace form
{
	//==============================
	// <T>タイトル.</T>
	// 
	// スタートでゲームデータを読み(無ければ作り)、街へ進む.
	//==============================
	public class TitleForm : MyFormBase
	{
		private static string[] MENU = new string[] { "スタート" };

		private int select_;

		public TitleForm() : base(AppData.FORMID_TITLE)
		{
		}

		public override string ToString()
		{
			return "TitleForm";
		}

		public override bool Init()
		{
			base.Init();
			select_ = 0;
			SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[0]);
			return true;
		}

		public override bool Update()
		{
			base.Update();
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			apdat_.PlayBgm(AppData.RESSOUND_BGM_MAIN_01);
			if (!canvas_.CheckKeyPulse(1 << GameView.KEYID_SELECT)) {
				return true;
			}
			apdat_.PlaySe(AppData.RESSOUND_SE_BUTTON);
			try {
				if (!apdat_.LoadGame()) {
					apdat_.SaveGame();
				}
				apdat_.SaveSystem();
			} catch (Exception e) {
				if (Config.PRINT) {
					Log.Info(e);
				}
			}
			if (apdat_.frmSelect_ == null) {
				return true;
			}
			return formMan_.ChangeCurrentForm(apdat_.frmSelect_);
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			int w = view_.GetGameWidth();
			int h = view_.GetGameHeight();
			g.SetColor(0, 0, 0);
			g.FillRect(0, 0, w, h);
			g.SetColor(255, 255, 255);
			string title = LT("魔女と杖");
			g.DrawString(title, (w - g.GetFont(null).StringWidth(title)) / 2, h / 3);
			for (int i = 0; i < MENU.Length; i++) {
				string s = LT(MENU[i]);
				int y = h * 2 / 3 + i * 30;
				GameView.AddTouch(g, GameView.ID_TITLEMENU, w / 4, y, w / 2, 24, i);
				g.DrawString((i == select_ ? "▶" : "　") + s, (w - g.GetFont(null).StringWidth(s)) / 2, y + 4);
			}
		}

		public override void SetTouchValue(int type, int value)
		{
			if ((type & 0xffff0000) == GameView.VALUE_SELMENU) {
				select_ = value;
			}
		}
	}
}
