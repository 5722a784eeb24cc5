/*
 * Singleton LobiManager that reports one ranking entry, the saved high score under
 * RANKING_NUMBER_HIGHSCORE, and reports itself as non-global.
 */
namespace system.lobi
{
	using data;
	using main;
	using kairo.unity.data.lobi;
	using kairo.unity.system.lobi;

	public class MyLobi : LobiManager
	{
		private static bool GLOBAL = false;//非公開=true,公開=false

		private AppData apdat_;

		//部屋番号
		public static int CHAT_NUMBER_GENERAL;
		public static int RANKING_NUMBER_HIGHSCORE;

		private MyLobi()
		{
			apdat_ = AppData.GetInstance();
		}

		protected override long[][] GetScoreList()
		{
			long[]	scoreEasy	= {RANKING_NUMBER_HIGHSCORE, apdat_.sysSave_.lngs[Def.ARRAY_LNGS_SYSSAVE_HIGHSCORE]};
			return new long[][]{scoreEasy};
			
		}

		public static MyLobi GetInstance()
		{
			// Created lazily on the first call and stored in the inherited instance_.
			if (instance_ == null)	instance_ = new MyLobi();
			return (MyLobi)instance_;
		}

		protected override bool IsGlobal()
		{
			return GLOBAL;
		}
	}
}
