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

		/** 配列の2つの要素を入れ替える */
		public static void ArrayChange(int[] array, int a, int b)
		{
			int t = array[a];
			array[a] = array[b];
			array[b] = t;
		}

		/** JIntegerのVectorをint配列にする */
		public static int[] IntegerVectorToIntAry(java.util.Vector v)
		{
			int[] a = new int[v.Size()];
			for (int i = 0; i < a.Length; i++) {
				a[i] = ((java.lang.JInteger) v.ElementAt(i)).IntValue();
			}
			return a;
		}

		/** 0からtoへframesフレームかけて動く値に、高さheightの山を足す */
		public static int Easing2(int to, int height, int frames, int frame, int power)
		{
			float p = frames <= 0 ? 1 : System.Math.Clamp((float) frame / frames, 0, 1);
			return kairo.unity.graph.Graph.Easing(0, to, frames, frame, power) - (int) (height * 4 * p * (1 - p));
		}
	}
}
