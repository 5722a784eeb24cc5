// Stand-in for the maker's framework (kairo.unity.sound): a sound of a resource pack. Nothing is heard; play and stop
// are recorded (GetPlayed lists the names played, IsPlaying tells whether a sound was played and not stopped).
namespace kairo.unity.sound {
	using System.Collections.Generic;

	public class Sound {
		private static List<string> played_ = new List<string>();
		private string name_;
		private int type_;
		private int loop_;
		private bool playing_;

		internal Sound(string name) {
			name_ = name;
		}
		/** 0=BGM, 1=効果音 */
		public void SetSoundType(int type) {
			type_ = type;
		}
		/** 繰り返し回数(-1=ずっと) */
		public void SetLoop(int loop) {
			loop_ = loop;
		}
		public void Play() {
			playing_ = true;
			lock (played_) {
				played_.Add(name_);
			}
		}
		public void Stop() {
			playing_ = false;
		}
		/** 再生してから止めるまで(長さは持たない) */
		public bool IsPlaying() {
			return playing_;
		}
		/** ホスト: 鳴らした音の名前(鳴らした順) */
		public static List<string> GetPlayed() {
			lock (played_) {
				return new List<string>(played_);
			}
		}
	}
}
