namespace system.form
{
	using kairo.unity.ui;

	//==============================
	// <T>通信中の表示.</T>
	//==============================
	public class ConnectForm
	{
		public static void DrawConnect(Graphics g)
		{
			global::surface.GameView view = global::surface.GameView.GetInstance();
			g.SetColor(255, 255, 255);
			g.DrawString(KairoText.LT("通信中..."), view.GetGameWidth() / 2, view.GetGameHeight() / 2, 2 | 32);
		}
	}
}
