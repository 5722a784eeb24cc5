using System;
using kairo.unity.surface;
using kairo.unity.ui;
using main;
using surface;

namespace form
{
	//==============================
	// <T>サブフォーム(会話・ダイアログ・設定・規約).</T>
	//==============================
	public class SubForm : MyFormBase
	{
		public const int TYPE_TALK = 0;
		public const int TYPE_MESSAGE = 1;
		public const int TYPE_KIYAKU = 11;

		/** 利用規約 */
		private static string KIYAKU_TEXT = "利用規約<br><br>本アプリをご利用いただくには<br>利用規約への同意が必要です。<br>ゲームの進行データは<br>この端末に保存されます。";

		public int type_;
		public int humanCharaIndex_;		//会話の登場キャラ
		public int wait_;					//入力を受け付けるまでの待ち
		public long touchInvalidTime_;	//タッチ無効の開始時刻
		private string text_;
		private string commandText_;
		private data.EventData event_;
		private string[] lines_;
		private string[] commands_;
		private int cursor_;

		public SubForm() : this(TYPE_TALK)
		{
		}

		public SubForm(int type) : base(AppData.FORMID_SUB)
		{
			type_ = type;
			humanCharaIndex_ = -1;
		}

		public override string ToString()
		{
			return "SubForm:" + type_;
		}

		public override bool Init()
		{
			base.Init();
			cursor_ = 0;
			wait_ = 0;
			if (type_ == TYPE_KIYAKU) {
				lines_ = LT(KIYAKU_TEXT).Split(new string[] { "<br>" }, StringSplitOptions.None);
				commands_ = new string[] { LT("同意する"), LT("同意しない") };
			}
			SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[0]);
			return true;
		}

		/** メッセージ(OKで閉じる) */
		public static SubForm MakeDialog(string text)
		{
			return MakeDialog(TYPE_MESSAGE, text, LT("OK"));
		}

		/** コマンドをタブ区切りで持つダイアログ */
		public static SubForm MakeDialog(int type, string text, string commands)
		{
			SubForm f = new SubForm(type);
			f.text_ = text;
			f.commandText_ = commands;
			return f;
		}

		/** 会話にするイベント */
		public void SetEvent(data.EventData e)
		{
			event_ = e;
		}

		/** メニュー型のサブフォームか */
		public bool IsMenu()
		{
			return false;
		}

		public override bool Update()
		{
			base.Update();
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			if (wait_ > 0) {
				wait_--;
				return true;
			}
			if (canvas_.CheckKeyRepeat((1 << GameView.KEYID_UP) | (1 << GameView.KEYID_LEFT))) {
				cursor_ = (cursor_ + commands_.Length - 1) % commands_.Length;
			}
			if (canvas_.CheckKeyRepeat((1 << GameView.KEYID_DOWN) | (1 << GameView.KEYID_RIGHT))) {
				cursor_ = (cursor_ + 1) % commands_.Length;
			}
			if (!canvas_.CheckKeyPulse(1 << GameView.KEYID_SELECT)) {
				return true;
			}
			result_ = cursor_ + 1;
			if (type_ == TYPE_KIYAKU) {
				if (cursor_ != 0) {
					// 同意しなければ使えない
					return formMan_.RemoveAllForms();
				}
				apdat_.sysSave_.ints[AppData.SYSSAVEI_AGREE_KIYAKU] = 1;
				apdat_.SaveSystem();
			}
			return Pop();
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			int w = view_.GetGameWidth();
			int h = view_.GetGameHeight();
			g.SetColor(0, 0, 0);
			g.SetRenderMode(1, 160, 96);
			g.FillRect(0, 0, w, h);
			g.SetRenderMode();
			g.SetColor(255, 255, 255);
			g.FillRect(10, 40, w - 20, h - 80);
			g.SetColor(0, 0, 0);
			for (int i = 0; i < lines_.Length; i++) {
				g.DrawString(lines_[i], 20, 50 + i * 16);
			}
			for (int i = 0; i < commands_.Length; i++) {
				int y = h - 100 + i * 30;
				GameView.AddTouch(g, GameView.ID_DLGCMD, 40, y, w - 80, 24, GameView.VALUE_SELECT | i);
				g.DrawString((i == cursor_ ? "▶" : "　") + commands_[i], 50, y + 4);
			}
		}

		public override void SetTouchValue(int type, int value)
		{
			if ((type & 0xffff0000) == GameView.VALUE_SELECT) {
				cursor_ = value;
			}
		}

		public override int GetTouchValue(int type, int index)
		{
			if ((type & 0xffff0000) == GameView.VALUE_SELECT) {
				return cursor_;
			}
			return base.GetTouchValue(type, index);
		}
	}
}
