using kairo.unity.form;
using kairo.unity.ui;
using form;

namespace main
{
	//==============================
	// <T>アプリケーション.</T>
	// 
	// ホストが一度Startを呼び、あとは1フレームずつ進める.
	//==============================
	public class MyApplication : IApplication
	{
		public override void Start()
		{
			surface.SurfaceManager.Setup();
			FormManager.GetInstance().Push(new BootForm());
		}

		public override FormManagerBase GetFormManager()
		{
			return FormManager.GetInstance();
		}
	}
}
