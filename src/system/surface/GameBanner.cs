using kairo.unity.surface;

namespace system.surface
{
	//==============================
	// <T>バナー広告を置くサーフェース.</T>
	//==============================
	public class GameBanner : SurfaceBase
	{
		private static GameBanner instance_;

		private GameBanner()
		{
		}

		public static GameBanner GetInstance()
		{
			if (instance_ == null)
				instance_ = new GameBanner();
			return instance_;
		}
	}
}
