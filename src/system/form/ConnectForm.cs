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
		}
	}
}
