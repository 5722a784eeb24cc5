// Stand-in for the maker's framework (kairo.unity.system): one game data record of the game server.
namespace kairo.unity.system {
	using System.Collections.Generic;

	/**
	 * ゲームサーバーのレコード(フレンドID, 番号, 名前つきの値)。
	 * 送るとき: Add(名前, 値) は値を書き、Add(名前) はその値を答えに求める。
	 * 値は数値(long), 文字列, データ(byte[])。名前が v で始まる数値の欄には "v1+1" のような式も書ける。
	 * フレンドID 0 はログイン中の本人。
	 */
	public class GameDataRecord {
		private int friendId_;
		private int number_;
		private bool create_;
		internal Dictionary<string, object> values_ = new Dictionary<string, object>();
		internal List<string> names_ = new List<string>();

		/** 本人のレコード。create: 書き込むときにサーバーになければ作る */
		public GameDataRecord(int number, bool create) : this(0, number, create) {
		}
		public GameDataRecord(int friendId, int number, bool create) {
			friendId_ = friendId;
			number_ = number;
			create_ = create;
		}
		public int GetFriendId() {
			return friendId_;
		}
		public int GetNumber() {
			return number_;
		}
		internal bool IsCreate() {
			return create_;
		}
		/** この欄の値を求める */
		public void Add(string name) {
			if (!names_.Contains(name)) {
				names_.Add(name);
			}
		}
		public void Add(string name, long value) {
			values_[name] = value;
		}
		public void Add(string name, string value) {
			values_[name] = value;
		}
		public void Add(string name, byte[] value) {
			values_[name] = value;
		}
		/** 数値(ないときや数でないときは 0) */
		public long GetValue(string name) {
			object v;
			values_.TryGetValue(name, out v);
			return ToLong(v);
		}
		public string GetString(string name) {
			object v;
			if (!values_.TryGetValue(name, out v) || v == null) {
				return null;
			}
			if (v is byte[]) {
				return System.Text.Encoding.UTF8.GetString((byte[]) v);
			}
			return v.ToString();
		}
		public byte[] GetData(string name) {
			object v;
			values_.TryGetValue(name, out v);
			return v as byte[];
		}
		internal static long ToLong(object v) {
			if (v is long) {
				return (long) v;
			}
			long n;
			if (v is string && long.TryParse((string) v, out n)) {
				return n;
			}
			return 0;
		}
	}
}
