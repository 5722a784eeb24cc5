// Stand-in for the maker's game server (kairo.unity.system): keeps in this process the records it is sent; no network.
namespace kairo.unity.system {
	using System;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;

	/**
	 * ゲームサーバー。ユーザー(フレンドID, 名前, 国)と、送られたレコードをメモリに持ち、検索とランキングに答える。
	 * fields は "friendid, number, s0, t_user.name" のような答えに含める欄(null か空ならすべて。
	 * t_user.name と country はユーザーの名前と国)。where は "ban=0, is_alive=1" のような条件で、
	 * レコードが持たない欄(pid, ban などサーバー側の欄)の条件は見ない。
	 */
	public static class GameServer {
		private static object lock_ = new object();
		private static List<GameDataRecord> records_ = new List<GameDataRecord>();
		private static Dictionary<int, string[]> users_ = new Dictionary<int, string[]>();
		private static int lastFriendId_;
		private static string failText_;
		private static int failCode_;
		private static Regex expr_ = new Regex(@"^\s*(v\w*)\s*([+-])\s*(\d+)\s*$");

		/** ユーザーを登録して、新しいフレンドID(1から)を返す */
		public static int AddUser(string name, string country) {
			lock (lock_) {
				CheckFail();
				int id = ++lastFriendId_;
				users_[id] = new string[] { name, country };
				return id;
			}
		}

		/**
		 * レコードを一件送る: 書く値があればサーバーのレコードに書き(なければ create のとき作る)、
		 * 求められた欄(Add(名前))を持つレコードを返す。friendId は送り手で、フレンドID 0 のレコードは送り手のもの。
		 */
		public static GameDataRecord Send(int friendId, GameDataRecord request) {
			int fid = request.GetFriendId() != 0 ? request.GetFriendId() : friendId;
			lock (lock_) {
				CheckFail();
				GameDataRecord stored = records_.Find(r => r.GetFriendId() == fid && r.GetNumber() == request.GetNumber());
				if (request.values_.Count > 0) {
					if (stored == null && request.IsCreate()) {
						stored = new GameDataRecord(fid, request.GetNumber(), false);
						records_.Add(stored);
					}
					if (stored != null) {
						foreach (KeyValuePair<string, object> kv in request.values_) {
							stored.values_[kv.Key] = Evaluate(stored, kv.Key, kv.Value);
						}
					}
				}
				GameDataRecord answer = new GameDataRecord(fid, request.GetNumber(), false);
				foreach (string name in request.names_) {
					object v = stored == null ? null : Field(stored, name);
					if (v != null) {
						answer.values_[name] = v;
					}
				}
				return answer;
			}
		}

		/**
		 * 検索: where に合うレコードのうち、key の値が value 以下のものを近い順に below 件、
		 * value より大きいものを近い順に above 件返す。
		 */
		public static GameDataRecord[] Search(string fields, string where, string key, long value, int below, int above) {
			lock (lock_) {
				CheckFail();
				List<GameDataRecord> hits = Filter(where);
				List<GameDataRecord> low = hits.FindAll(r => GameDataRecord.ToLong(Field(r, key)) <= value);
				List<GameDataRecord> high = hits.FindAll(r => GameDataRecord.ToLong(Field(r, key)) > value);
				low.Sort((a, b) => GameDataRecord.ToLong(Field(b, key)).CompareTo(GameDataRecord.ToLong(Field(a, key))));
				high.Sort((a, b) => GameDataRecord.ToLong(Field(a, key)).CompareTo(GameDataRecord.ToLong(Field(b, key))));
				List<GameDataRecord> result = new List<GameDataRecord>();
				for (int i = 0; i < low.Count && i < below; i++) {
					result.Add(Copy(low[i], fields, 0));
				}
				for (int i = 0; i < high.Count && i < above; i++) {
					result.Add(Copy(high[i], fields, 0));
				}
				return result.ToArray();
			}
		}

		/**
		 * ランキング: where に合うレコードを key の値で並べ(descending なら大きい順)、
		 * {上位 count 件, friendId のレコードを中心にした count 件(なければ空)} を返す。各レコードの "_rank" は順位(同じ値は同じ順位)。
		 */
		public static GameDataRecord[][] Ranking(int friendId, string fields, string where, string key, int count, bool descending) {
			lock (lock_) {
				CheckFail();
				List<GameDataRecord> hits = Filter(where);
				hits.Sort((a, b) => {
					int c = GameDataRecord.ToLong(Field(a, key)).CompareTo(GameDataRecord.ToLong(Field(b, key)));
					return descending ? -c : c;
				});
				long[] ranks = new long[hits.Count];
				for (int i = 0; i < hits.Count; i++) {
					bool tie = i > 0 && GameDataRecord.ToLong(Field(hits[i], key)) == GameDataRecord.ToLong(Field(hits[i - 1], key));
					ranks[i] = tie ? ranks[i - 1] : i + 1;
				}
				List<GameDataRecord> top = new List<GameDataRecord>();
				for (int i = 0; i < hits.Count && i < count; i++) {
					top.Add(Copy(hits[i], fields, ranks[i]));
				}
				List<GameDataRecord> around = new List<GameDataRecord>();
				int mine = hits.FindIndex(r => r.GetFriendId() == friendId);
				if (mine >= 0 && count > 0) {
					int start = Math.Max(0, Math.Min(mine - count / 2, hits.Count - count));
					for (int i = start; i < hits.Count && i < start + count; i++) {
						around.Add(Copy(hits[i], fields, ranks[i]));
					}
				}
				return new GameDataRecord[][] { top.ToArray(), around.ToArray() };
			}
		}

		/** テストだけが呼ぶ: 次の呼び出しを失敗させる(Http のエラーは code と text) */
		public static void FailNextForTest(int code, string text) {
			lock (lock_) {
				failCode_ = code;
				failText_ = text;
			}
		}
		private static void CheckFail() {
			string text = failText_;
			failText_ = null;
			if (text != null) {
				kairo.unity.io.Http.SetError(failCode_, text);
				throw new System.IO.IOException(text);
			}
		}

		/** 書く値: v で始まる欄では "v1+1" のような式と数の文字列を数にする */
		private static object Evaluate(GameDataRecord stored, string name, object value) {
			string s = value as string;
			if (s == null || !name.StartsWith("v")) {
				return value;
			}
			Match m = expr_.Match(s);
			if (m.Success) {
				long n = long.Parse(m.Groups[3].Value);
				long v = GameDataRecord.ToLong(Field(stored, m.Groups[1].Value));
				return m.Groups[2].Value == "+" ? v + n : v - n;
			}
			return GameDataRecord.ToLong(s);
		}
		private static object Field(GameDataRecord r, string name) {
			object v;
			if (r.values_.TryGetValue(name, out v)) {
				return v;
			}
			string[] user;
			if (users_.TryGetValue(r.GetFriendId(), out user)) {
				if (name == "t_user.name") {
					return user[0];
				}
				if (name == "country") {
					return user[1];
				}
			}
			return null;
		}
		private static List<GameDataRecord> Filter(string where) {
			List<string[]> conds = new List<string[]>();
			if (where != null) {
				foreach (string part in where.Split(',')) {
					string[] kv = part.Split('=');
					if (kv.Length == 2) {
						conds.Add(new string[] { kv[0].Trim(), kv[1].Trim() });
					}
				}
			}
			return records_.FindAll(r => {
				foreach (string[] c in conds) {
					object v = Field(r, c[0]);
					if (v != null && !(v is byte[]) && v.ToString() != c[1]) {
						return false;
					}
				}
				return true;
			});
		}
		private static GameDataRecord Copy(GameDataRecord r, string fields, long rank) {
			GameDataRecord c = new GameDataRecord(r.GetFriendId(), r.GetNumber(), false);
			if (string.IsNullOrWhiteSpace(fields)) {
				foreach (KeyValuePair<string, object> kv in r.values_) {
					c.values_[kv.Key] = kv.Value;
				}
			} else {
				foreach (string f in fields.Split(',')) {
					string name = f.Trim();
					object v = Field(r, name);
					if (v != null) {
						c.values_[name] = v;
					}
				}
			}
			if (rank > 0) {
				c.values_["_rank"] = rank;
			}
			return c;
		}
	}
}
