// Stand-in for the maker's framework (kairo.unity.ad): the interstitial ad; no ads here, every call does nothing.
namespace kairo.unity.ad {
	public class InterstitialAd {
		public void SetAdUnitId(string id) {
		}
		public void Load() {
		}
		public void Show() {
		}
		public void Dispose() {
		}
	}
}
