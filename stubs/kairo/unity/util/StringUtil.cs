// Stand-in for the maker's framework (kairo.unity.util): text, bit and language helpers, log.
namespace kairo.unity.util {
	using System;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;
	using java.lang;
	using kairo.common.cfg;

	public class StringUtil {
		/** Every `from` in text replaced by `to`. */
		public static string Replace(string text, string from, string to) {
			if (text == null || string.IsNullOrEmpty(from)) {
				return text;
			}
			return text.Replace(from, to ?? string.Empty, StringComparison.Ordinal);
		}
		/** Fills <0>, <1>… with the TAB-separated args. */
		public static string Replace(string text, string args) {
			if (text == null) {
				return null;
			}
			string[] a = (args ?? string.Empty).Split('\t');
			return Regex.Replace(text, "<([0-9]+)>", m => {
				int i;
				return int.TryParse(m.Groups[1].Value, out i) && i < a.Length ? a[i] : m.Value;
			});
		}
		/** The pieces between the separators (empty pieces kept). */
		public static string[] Split(string text, string separator) {
			return text.Split(separator, StringSplitOptions.None);
		}
		/** The non-empty lines of a jar entry. */
		public static string[] LoadStringArray(JarInflater jar, string name) {
			java.io.InputStream s = jar.GetInputStream(name);
			string text;
			try {
				text = JString.New(StreamUtil.Read(s));
			} finally {
				s.Close();
			}
			List<string> lines = new List<string>();
			foreach (string line in text.Split('\n')) {
				string l = line.TrimEnd('\r');
				if (l.Length > 0) {
					lines.Add(l);
				}
			}
			return lines.ToArray();
		}
	}

	public class BitUtil {
		/** { high 16 bits, low 16 bits }, each as a signed short. */
		public static int[] Split(int value) {
			return new int[] { (short) (value >> 16), (short) value };
		}
		public static int Join(short high, short low) {
			return (high << 16) | (low & 0xFFFF);
		}
	}

	/** The device language: Japanese. */
	public class Language {
		public static string TranslateText(string text, bool br) {
			return text;
		}
		public static bool Japanese() {
			return true;
		}
	}

	/** Writes to standard error when Config.PRINT is on. */
	public class Log {
		public static void Info(object message) {
			Info(message == null ? "null" : message.ToString(), null);
		}
		public static void Info(string message, Exception e) {
			if (!Config.PRINT) {
				return;
			}
			Console.Error.WriteLine(e == null ? message : message + " " + e);
		}
	}
}
