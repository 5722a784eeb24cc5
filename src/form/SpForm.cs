using System;
using kairo.unity.ui;
using main;

namespace form
{
	//==============================
	// <T>エラー報告フォーム.</T>
	// 
	// エラーの内容を表示し、決定かソフトキーで前のフォームに戻る.
	//==============================
	public class SpForm : MyFormBase
	{
		private Exception e_;
		private string[] lines_;

		public SpForm(Exception e) : base(AppData.FORMID_SP)
		{
			e_ = e;
		}

		public override string ToString()
		{
			return "SpForm";
		}

		public override bool Init()
		{
			base.Init();
			string text = apdat_.GetErrorLog() + (e_ == null ? "" : e_.GetType().Name + ": " + e_.Message);
			lines_ = text.Split('\n');
			SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[3]);
			return true;
		}

		public override bool Update()
		{
			base.Update();
			if (canvas_.CheckKeyPulse(1 << surface.GameView.KEYID_SELECT) || apdat_.IsPushSoftLabel(3)) {
				return Pop();
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			g.SetColor(0, 0, 0);
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			g.SetColor(255, 255, 255);
			g.DrawString(LT("エラー報告"), 4, 4);
			for (int i = 0; i < lines_.Length; i++) {
				g.DrawString(lines_[i], 4, 24 + i * 14);
			}
		}
	}
}
