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
	}
}
