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

		/** メッセージを開く */
		public bool Push(string text)
		{
			return Push(SubForm.MakeDialog(text));
		}

		/** 翻訳文字列を返す */
		public static string LT(string text)
		{
			return system.KairoText.LT(text);
		}

		/** 翻訳文字列の<0>, <1>…にタブ区切りのargsを入れて返す */
		public static string LT(string text, string args)
		{
			return kairo.unity.util.StringUtil.Replace(LT(text), args);
		}

		/** 文字の並べ方(サイズ,字間,行間) */
		public static string LF(string layout)
		{
			return layout;
		}

		/** 単位つきの数 */
		public static string UNI(string unit, long n)
		{
			return n.ToString("#,0") + unit;
		}

		/** お金 */
		public static string YEN(long n)
		{
			return UNI("G", n);
		}

		/** メインウィンドウを描くか */
		public virtual bool CheckMainWindow()
		{
			return true;
		}

		/** コマンドを描く */
		public virtual int[] DrawCommand(kairo.unity.ui.Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor)
		{
			return apdat_.DrawCommand(g, str, x, y, anchor, active, margin, cursor, this, loopCounter_);
		}

		/** タッチイベント。falseで既定の処理をしない */
		public virtual bool OnTouchEvent(TouchEvent e)
		{
			return true;
		}
	}
}
