using System;
using kairo.common.cfg;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using surface;

namespace form
{
	//==============================
	// <T>街.</T>
	// 
	// 魔女とお金・クリスタル・スタミナを見せ、クエスト(エリア選択)・武器屋・部屋・ハイスコアへ進む.
	//==============================
	public class SelectForm : MyFormBase
	{
		private static string[] MENU = new string[] { "クエスト", "武器屋", "部屋", "ハイスコア" };
		/** はじめて街に来たときのイベント */
		public const int EVENT_TOWN = 100;

		private int select_;

		public SelectForm() : base(AppData.FORMID_SELECT)
		{
		}

		public override string ToString()
		{
			return "SelectForm:" + select_;
		}

		public override bool Init()
		{
			base.Init();
			canvas_.SetBackground(Graphics.GetColorOfRGB(255, 255, 255));
			if (apdat_.resSelect_ == null) {
				apdat_.resSelect_ = new ResourceManager().SetRecordNameBits(0);
				apdat_.resSelect_.Load(RecordStore.ReadRecord(1, 11), 3);
			}
			select_ = 0;
			SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[0]);
			try {
				apdat_.SaveGame();
				apdat_.SaveSystem();
			} catch (Exception e) {
				if (Config.PRINT) {
					Log.Info(e);
				}
			}
			return true;
		}

		public override bool Update()
		{
			base.Update();
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			apdat_.PlayBgm(AppData.RESSOUND_BGM_MAIN_01);
			if (!apdat_.CheckAlreadyEvent(EVENT_TOWN)) {
				apdat_.ExecEvent(EVENT_TOWN);
				return true;
			}
			if (canvas_.CheckKeyRepeat(1 << GameView.KEYID_UP)) {
				select_ = (select_ + MENU.Length - 1) % MENU.Length;
			}
			if (canvas_.CheckKeyRepeat(1 << GameView.KEYID_DOWN)) {
				select_ = (select_ + 1) % MENU.Length;
			}
			if (!canvas_.CheckKeyPulse(1 << GameView.KEYID_SELECT)) {
				return true;
			}
			apdat_.PlaySe(AppData.RESSOUND_SE_BUTTON);
			switch (select_) {
			case 0:
				return formMan_.ChangeCurrentForm(apdat_.frmSelectArea_);
			case 1:
				return formMan_.ChangeCurrentForm(new WeaponShopForm());
			case 2:
				return formMan_.ChangeCurrentForm(new RoomForm());
			default:
				return Push(new RankForm());
			}
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			int w = view_.GetGameWidth();
			int h = view_.GetGameHeight();
			int groundY = h - 150;
			g.SetColor(0, 0, 0);
			g.FillRect(0, 0, w, h);
			apdat_.resSelect_.DrawSeb(g, 0, groundY, AppData.RESSELECT_SEB_GROUND, 0);
			// 魔女は save_.ints[10] の位置に、[11] の向きで立つ
			apdat_.DrawScaledHuman(g, apdat_.save_.ints[10], groundY + 20, AppData.BODYSET_WALK, apdat_.GetCharaMotionFrame(apdat_.save_.ints[11], loopCounter_), AppData.WITCH_ID, 200);
			apdat_.DrawTopBar(g, true, true);
			apdat_.DrawCrystalBar(g, 4, 20);
			apdat_.DrawStatusBar(g, 4, 36);
			for (int i = 0; i < MENU.Length; i++) {
				int x = w / 2 - 60;
				int y = groundY + 30 + i * 28;
				GameView.AddTouch(g, GameView.ID_SELECT_MENU, x, y, 120, 24, GameView.VALUE_SELECTMENU | i);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString((i == select_ ? "▶" : "　") + LT(MENU[i]), x + 10, y + 6);
			}
		}

		public override void SetTouchValue(int type, int value)
		{
			if ((type & 0xffff0000) == GameView.VALUE_SELECTMENU) {
				select_ = value;
			}
		}

		public override int GetTouchValue(int type, int index)
		{
			if ((type & 0xffff0000) == GameView.VALUE_SELECTMENU) {
				return select_;
			}
			return base.GetTouchValue(type, index);
		}
	}
}
