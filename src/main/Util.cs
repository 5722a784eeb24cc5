namespace main
{
	//==============================
	// <T>便利関数.</T>
	//==============================
	public class Util
	{
		private static System.Random random_ = new System.Random();

		/** 0からn-1までの乱数 */
		public static int Random(int n)
		{
			return random_.Next(n);
		}

		/** 配列の中の値の位置。無ければ-1 */
		public static int Search(int[] array, int value)
		{
			return System.Array.IndexOf(array, value);
		}
	}
}
