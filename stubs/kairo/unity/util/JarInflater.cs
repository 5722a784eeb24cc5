// Stand-in for the maker's framework (kairo.unity.util): zip reading and stream helpers.
namespace kairo.unity.util {
	using System;
	using System.IO;
	using System.IO.Compression;
	using System.Text;
	using java.io;

	/** A zip in memory. */
	public class JarInflater {
		private ZipArchive zip_;

		public JarInflater(byte[] data) {
			zip_ = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
		}
		/** The entry's size, -1 when absent. */
		public int GetSize(string name) {
			ZipArchiveEntry entry = zip_.GetEntry(name);
			return entry == null ? -1 : (int) entry.Length;
		}
		/** The entry's bytes, null when absent. */
		public byte[] GetData(string name) {
			ZipArchiveEntry entry = zip_.GetEntry(name);
			if (entry == null) {
				return null;
			}
			using (Stream s = entry.Open()) {
				MemoryStream m = new MemoryStream();
				s.CopyTo(m);
				return m.ToArray();
			}
		}
		/** The entry as a stream; throws when absent. */
		public InputStream GetInputStream(string name) {
			byte[] data = GetData(name);
			if (data == null) {
				throw new FileNotFoundException("no entry " + name + " in the jar", name);
			}
			return new InputStream(new MemoryStream(data));
		}
		public void Close() {
			zip_.Dispose();
		}
	}

	/** Ints big-endian; strings as an int byte count (-1 for null) and UTF-8 bytes. */
	public class StreamUtil {
		/** Everything left in the stream. */
		public static byte[] Read(InputStream s) {
			MemoryStream m = new MemoryStream();
			byte[] buf = new byte[4096];
			int n;
			while ((n = s.Read(buf, 0, buf.Length)) > 0) {
				m.Write(buf, 0, n);
			}
			return m.ToArray();
		}
		public static int ReadInt(InputStream s) {
			int v = 0;
			for (int i = 0; i < 4; i++) {
				v = (v << 8) | ReadByte(s);
			}
			return v;
		}
		public static string ReadString(InputStream s) {
			int len = ReadInt(s);
			if (len < 0) {
				return null;
			}
			return Encoding.UTF8.GetString(ReadBytes(s, len));
		}
		public static void WriteInt(OutputStream s, int v) {
			s.Write(new byte[] { (byte) (v >> 24), (byte) (v >> 16), (byte) (v >> 8), (byte) v }, 0, 4);
		}
		public static void WriteString(OutputStream s, string v) {
			if (v == null) {
				WriteInt(s, -1);
				return;
			}
			byte[] b = Encoding.UTF8.GetBytes(v);
			WriteInt(s, b.Length);
			s.Write(b, 0, b.Length);
		}
		internal static byte[] ReadBytes(InputStream s, int len) {
			byte[] b = new byte[len];
			for (int off = 0; off < len; ) {
				int n = s.Read(b, off, len - off);
				if (n <= 0) {
					throw new EndOfStreamException();
				}
				off += n;
			}
			return b;
		}
		private static int ReadByte(InputStream s) {
			int b = s.Read();
			if (b < 0) {
				throw new EndOfStreamException();
			}
			return b;
		}
	}
}
