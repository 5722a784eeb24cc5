// Stand-in for the maker's framework (kairo.unity.io): packaged files and the (absent) network.
namespace kairo.unity.io {
	using System;
	using System.IO;

	public class Storage {
		private static string dataFolder_ = Path.Combine(AppContext.BaseDirectory, "data");

		/** Where the packaged files are (default: "data" next to the program). */
		public static void SetDataFolder(string dir) {
			dataFolder_ = dir;
		}
		/** The packaged file of that name; throws if it is missing. */
		public static byte[] Read(int type, bool cache, string name) {
			return File.ReadAllBytes(Path.Combine(dataFolder_, name));
		}
	}

	/** No network: an error code and text only after a stand-in call failed (the game server's test switch). */
	public class Http {
		private static int errorCode_;
		private static string errorText_ = string.Empty;

		internal static void SetError(int code, string text) {
			errorCode_ = code;
			errorText_ = text;
		}
		public static int GetErrorCode() {
			return errorCode_;
		}
		public static string GetErrorText() {
			return errorText_;
		}
		/** エラーの文字列を返して消す */
		public static string PopErrorText() {
			string text = errorText_;
			SetError(0, string.Empty);
			return text;
		}
	}
}
