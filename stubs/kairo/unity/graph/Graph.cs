// Stand-in for the maker's framework (kairo.unity.graph): easing curves.
namespace kairo.unity.graph {
	using System;

	public class Graph {
		/**
		 * frameフレーム目の、fromからtoへframesフレームかけて動く値。
		 * power(%)が正なら終わりで緩やかに(ease out)、負なら始めで緩やかに(ease in)、0なら等速。
		 */
		public static int Easing(int from, int to, int frames, int frame, int power) {
			float p = frames <= 0 ? 1 : Math.Clamp((float) frame / frames, 0, 1);
			float e = p + power / 100f * p * (1 - p);
			return from + (int) Math.Round((to - from) * e);
		}
	}
}
