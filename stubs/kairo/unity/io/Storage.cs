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

	/** No network: no request is ever made, so there is no error code and no error text. */
	public class Http {
		public static int GetErrorCode() {
			return 0;
		}
		public static string GetErrorText() {
			return string.Empty;
		}
		public static string PopErrorText() {
			return string.Empty;
		}
	}
}
