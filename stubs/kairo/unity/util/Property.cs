// Stand-in for the maker's framework (kairo.unity.util): a save record of ints, longs, strings and byte arrays.
namespace kairo.unity.util {
	using System;
	using System.IO;
	using java.io;

	/**
	 * Saved as: "PROP", the record's names (defP), then ints, longs, strings and byte arrays, each section
	 * as a count and its values (StreamUtil's format; longs as two ints, byte arrays as count and bytes).
	 */
	public class Property {
		private const int MAGIC = 0x50524F50;

		public int[] ints;
		public long[] lngs;
		public string[] strs;
		public byte[][] bins;

		private string[] names_;
		private int[] defI_;
		private long[] defL_;
		private string[] defS_;
		private byte[][] defB_;

		/** defP names the record (e.g. { "sys" }) so that another record's data is refused; the other defaults give the sizes and first values. */
		public Property(string[] defP, int[] defI, long[] defL, string[] defS, byte[][] defB) {
			names_ = defP ?? new string[0];
			defI_ = defI ?? new int[0];
			defL_ = defL ?? new long[0];
			defS_ = defS ?? new string[0];
			defB_ = defB ?? new byte[0][];
			Reset();
		}

		/**
		 * Back to the defaults, then the saved values; older data of other sizes gives what fits.
		 * Throws (keeping the values) if the data is not a Property of the same names.
		 */
		public void Load(byte[] data) {
			if (data == null || data.Length < 8) {
				throw new IOException("no property data");
			}
			InputStream s = new InputStream(new MemoryStream(data));
			if (StreamUtil.ReadInt(s) != MAGIC) {
				throw new IOException("not property data");
			}
			int count = StreamUtil.ReadInt(s);
			bool same = count == names_.Length;
			for (int i = 0; i < count; i++) {
				string name = StreamUtil.ReadString(s);
				same = same && name == names_[i];
			}
			if (!same) {
				throw new IOException("property data of another record");
			}
			Reset();
			try {
				int n = StreamUtil.ReadInt(s);
				for (int i = 0; i < n; i++) {
					int v = StreamUtil.ReadInt(s);
					if (i < ints.Length) {
						ints[i] = v;
					}
				}
				n = StreamUtil.ReadInt(s);
				for (int i = 0; i < n; i++) {
					long v = ((long) StreamUtil.ReadInt(s) << 32) | (uint) StreamUtil.ReadInt(s);
					if (i < lngs.Length) {
						lngs[i] = v;
					}
				}
				n = StreamUtil.ReadInt(s);
				for (int i = 0; i < n; i++) {
					string v = StreamUtil.ReadString(s);
					if (i < strs.Length) {
						strs[i] = v;
					}
				}
				n = StreamUtil.ReadInt(s);
				for (int i = 0; i < n; i++) {
					int len = StreamUtil.ReadInt(s);
					byte[] v = len < 0 ? null : StreamUtil.ReadBytes(s, len);
					if (i < bins.Length) {
						bins[i] = v;
					}
				}
			} catch (EndOfStreamException) {
				// older, shorter data: the rest keeps its defaults
			}
		}

		/** The serialized record. */
		public byte[] Save() {
			MemoryStream m = new MemoryStream();
			OutputStream s = new OutputStream(m);
			StreamUtil.WriteInt(s, MAGIC);
			StreamUtil.WriteInt(s, names_.Length);
			foreach (string v in names_) {
				StreamUtil.WriteString(s, v);
			}
			StreamUtil.WriteInt(s, ints.Length);
			foreach (int v in ints) {
				StreamUtil.WriteInt(s, v);
			}
			StreamUtil.WriteInt(s, lngs.Length);
			foreach (long v in lngs) {
				StreamUtil.WriteInt(s, (int) (v >> 32));
				StreamUtil.WriteInt(s, (int) v);
			}
			StreamUtil.WriteInt(s, strs.Length);
			foreach (string v in strs) {
				StreamUtil.WriteString(s, v);
			}
			StreamUtil.WriteInt(s, bins.Length);
			foreach (byte[] v in bins) {
				if (v == null) {
					StreamUtil.WriteInt(s, -1);
				} else {
					StreamUtil.WriteInt(s, v.Length);
					s.Write(v, 0, v.Length);
				}
			}
			return m.ToArray();
		}

		private void Reset() {
			ints = (int[]) defI_.Clone();
			lngs = (long[]) defL_.Clone();
			strs = (string[]) defS_.Clone();
			bins = new byte[defB_.Length][];
			for (int i = 0; i < bins.Length; i++) {
				bins[i] = defB_[i] == null ? null : (byte[]) defB_[i].Clone();
			}
		}
	}
}
