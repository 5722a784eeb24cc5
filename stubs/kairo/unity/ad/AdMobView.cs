// Stand-in for the maker's framework (kairo.unity.ad): the banner ad view; no ads here, so it takes no room.
namespace kairo.unity.ad {
	public class AdMobView {
		/** バナー広告の高さ(広告なし: 0) */
		public static int GetAdHeight() {
			return 0;
		}
	}
}
