using kairo.unity.system;

namespace system
{
	//==============================
	// <T>サービスのクライアント(ログインとゲームデータ).</T>
	// 
	// ゲームデータはゲームサーバーに送る.
	//==============================
	public class KairoService
	{
		private static KairoService instance_;

		private bool init_;
		private int friendId_;

		public static KairoService GetInstance()
		{
			if (instance_ == null)
				instance_ = new KairoService();
			return instance_;
		}

		/** 初期化: アプリID, サーバー, 保存したログインデータ */
		public void Init(int appId, string server1, string server2, byte[] loginData, int option, bool debug)
		{
			init_ = true;
		}

		public bool IsInit()
		{
			return init_;
		}

		/** 開始: ログインする */
		public void Start()
		{
			if (!IsLogin()) {
				ConnectLogin(true);
			}
		}

		public bool IsLogin()
		{
			return friendId_ != 0;
		}

		/** ログイン(初めてならユーザーを登録する) */
		public void ConnectLogin(bool regist)
		{
			friendId_ = GameServer.AddUser("", "JP");
		}

		public string GetFriendId()
		{
			return friendId_.ToString();
		}

		/** ゲームデータを送る(読むレコードは中身が返る) */
		public GameDataRecord ConnectGameData(GameDataRecord data)
		{
			return GameServer.Send(friendId_, data);
		}

		public GameDataRecord[] ConnectGameData(GameDataRecord[] data)
		{
			GameDataRecord[] result = new GameDataRecord[data.Length];
			for (int i = 0; i < data.Length; i++) {
				result[i] = ConnectGameData(data[i]);
			}
			return result;
		}

		/** keyの値がvalueに近いゲームデータを探す(range: value以下, より上から近い順に取る件数) */
		public GameDataRecord[] ConnectGameDataSearch(string fields, string where, string order, string key, long value, long min, long max, string range, int option)
		{
			string[] r = range.Split(',');
			return GameServer.Search(fields, where, key, value, int.Parse(r[0]), int.Parse(r[1]));
		}

		/** keyの値の順位 */
		public GameDataRecord[][] ConnectGameDataRanking(string friendId, string fields, string where, string key, string count, bool descending, string option)
		{
			return GameServer.Ranking(int.Parse(friendId), fields, where, key, int.Parse(count), descending);
		}
	}
}
