// Stand-in for the maker's framework (kairo.common.cfg): the build's switches.
namespace kairo.common.cfg {
	public class Config {
		/** Debug build (the host may turn it on). */
		public static bool DEBUG = false;
		public static bool DEBUG_FAST = false;
		public static bool DEBUG_SLOW = false;
		/** Log output (to standard error). */
		public static bool PRINT = false;
		public static bool PTW = false;
		public static bool SHOW_DEBUG = false;
		public static bool SHOW_FPS = false;
		public static bool SHOW_MEM = false;
		/** User registration prompt. */
		public static bool REGIST_ENABLE = false;
		/** Banner ads; worked out by SurfaceManager after the service starts. */
		public static bool ADMOB_ENABLE = false;
		public static int AD_SIZE = 0;
		/** Not the editor: the ad-off purchase decides the banner. */
		public static bool UNITY_EDITOR = false;
		/** Product id sent to the game server. */
		public static int PID = 1;
		public static string URL_SITE = "https://example.invalid/";
	}
}
