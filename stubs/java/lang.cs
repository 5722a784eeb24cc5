// Stand-in for the maker's framework (java.lang): the Java runtime classes that the converted code calls.
namespace java.lang {
	using System;
	using System.Globalization;
	using System.Threading;

	public interface JRunnable {
		void Run();
	}

	/** A real (background) thread running a JRunnable or a lambda. */
	public class JThread {
		private Thread thread_;

		public JThread(JRunnable runnable) : this(runnable.Run) {
		}
		public JThread(Action run) {
			thread_ = new Thread(() => {
				try {
					run();
				} catch (Exception e) {
					// as Java does: the thread dies, the trace goes to standard error
					Console.Error.WriteLine("Exception in thread: " + e);
				}
			});
			thread_.IsBackground = true;
		}
		public void Start() {
			thread_.Start();
		}
		public static void Sleep(long millis) {
			Thread.Sleep((int) millis);
		}
	}

	public class JSystem {
		public static long CurrentTimeMillis() {
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
		public static void Arraycopy(Array src, int srcPos, Array dest, int destPos, int length) {
			Array.Copy(src, srcPos, dest, destPos, length);
		}
	}

	public class JString {
		/** new String(bytes) with UTF-8 (a leading BOM is dropped). */
		public static string New(byte[] data) {
			string s = System.Text.Encoding.UTF8.GetString(data);
			return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
		}
		public static string ValueOf(long value) {
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}

	public class JInteger {
		private int value_;

		public JInteger(int value) {
			value_ = value;
		}
		public int IntValue() {
			return value_;
		}
		public static int ParseInt(string s) {
			return int.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}
		public override string ToString() {
			return value_.ToString(CultureInfo.InvariantCulture);
		}
	}

	public class JLong {
		public static long ParseLong(string s) {
			return long.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}
	}

	public class JMath {
		public static double Sin(double a) {
			return Math.Sin(a);
		}
		public static double ToRadians(double degrees) {
			return degrees * Math.PI / 180.0;
		}
	}

	public class JRuntime {
		private static JRuntime runtime_ = new JRuntime();

		public static JRuntime GetRuntime() {
			return runtime_;
		}
		/** Bytes the managed heap may still take. */
		public long FreeMemory() {
			return Math.Max(0L, GC.GetGCMemoryInfo().TotalAvailableMemoryBytes - GC.GetTotalMemory(false));
		}
	}

	public class JTool {
		/** Java's new X[a][b]...: MakeArray<X[][]>(new int[] { a, b }). */
		public static T MakeArray<T>(int[] lengths) {
			return (T) (object) Make(typeof(T), lengths, 0);
		}
		private static Array Make(Type type, int[] lengths, int depth) {
			Type element = type.GetElementType();
			Array array = Array.CreateInstance(element, lengths[depth]);
			if (depth + 1 < lengths.Length && element.IsArray) {
				for (int i = 0; i < array.Length; i++) {
					array.SetValue(Make(element, lengths, depth + 1), i);
				}
			}
			return array;
		}
	}
}
