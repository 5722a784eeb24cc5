using System;
using kairo.unity.form;
using kairo.unity.surface;
using kairo.unity.ui;
using main;

namespace form
{
	//==============================
	// <T>ゲームのフォームの基底.</T>
	//==============================
	public class MyFormBase : FormBase
	{
		public AppData apdat_;
		public Canvas canvas_;
		public FormManager formMan_;
		public surface.GameView view_;
		public IApplication app_;
		public int loopCounter_;		//ループカウンタ
		public SubForm dialog_;		//表示中のダイアログ
		public int result_;			//結果(0=未決定)

		public MyFormBase(int id) : base(id)
		{
		}

		public override bool Init()
		{
			base.Init();
			apdat_ = AppData.GetInstance();
			canvas_ = Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
			view_ = surface.GameView.GetInstance();
			app_ = IApplication.GetCurrentApp();
			loopCounter_ = 0;
			dialog_ = null;
			result_ = 0;
			return true;
		}

		/** ダイアログを開く */
		public bool Push(SubForm form)
		{
			dialog_ = form;
			return formMan_.Push(form);
		}

		/** 翻訳文字列を返す */
		public static string LT(string text)
		{
			return system.KairoText.LT(text);
		}

		/** タッチイベント。falseで既定の処理をしない */
		public virtual bool OnTouchEvent(TouchEvent e)
		{
			return true;
		}
	}
}
