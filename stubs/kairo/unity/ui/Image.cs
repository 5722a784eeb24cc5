// Stand-in for the maker's framework (kairo.unity.ui): a blank image that only knows its size.
namespace kairo.unity.ui {
	public class Image {
		public enum Format { UNKNOWN }
		public enum Filter { UNKNOWN }

		private int width_;
		private int height_;

		internal Image(int width, int height) {
			width_ = width;
			height_ = height;
		}
		public static Image Load(byte[] png) {
			return Load(png, Format.UNKNOWN, Filter.UNKNOWN);
		}
		/** PNGのIHDRから大きさを取る。PNGでなければnull */
		public static Image Load(byte[] png, Format format, Filter filter) {
			byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (png == null || png.Length < 24) {
				return null;
			}
			for (int i = 0; i < sig.Length; i++) {
				if (png[i] != sig[i]) {
					return null;
				}
			}
			if (png[12] != 'I' || png[13] != 'H' || png[14] != 'D' || png[15] != 'R') {
				return null;
			}
			return new Image(ReadInt(png, 16), ReadInt(png, 20));
		}
		private static int ReadInt(byte[] b, int p) {
			return (b[p] << 24) | (b[p + 1] << 16) | (b[p + 2] << 8) | b[p + 3];
		}
		public int GetWidth() {
			return width_;
		}
	}
}
