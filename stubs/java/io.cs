// Stand-in for the maker's framework (java.io): byte streams over .NET streams.
namespace java.io {
	using System.IO;

	public class InputStream {
		private Stream stream_;

		public InputStream(Stream stream) {
			stream_ = stream;
		}
		/** The next byte, or -1 at the end. */
		public virtual int Read() {
			return stream_.ReadByte();
		}
		/** Bytes read, or -1 at the end. */
		public virtual int Read(byte[] b, int off, int len) {
			if (len == 0) {
				return 0;
			}
			int n = stream_.Read(b, off, len);
			return n == 0 ? -1 : n;
		}
		public virtual void Close() {
			stream_.Dispose();
		}
	}

	public class OutputStream {
		private Stream stream_;

		protected OutputStream() {
		}
		public OutputStream(Stream stream) {
			stream_ = stream;
		}
		public virtual void Write(byte[] b, int off, int len) {
			stream_.Write(b, off, len);
		}
		public virtual void Flush() {
			stream_.Flush();
		}
	}

	public class DataOutputStream : OutputStream {
		private OutputStream out_;

		public DataOutputStream(OutputStream output) {
			out_ = output;
		}
		public override void Write(byte[] b, int off, int len) {
			out_.Write(b, off, len);
		}
		public override void Flush() {
			out_.Flush();
		}
	}
}
