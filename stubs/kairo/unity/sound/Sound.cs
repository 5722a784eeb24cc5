// Stand-in for the maker's framework (kairo.unity.sound): a sound of a resource pack. Nothing is heard; play and stop
// are recorded (IsPlaying tells whether a sound was played and not stopped).
namespace kairo.unity.sound {
	public class Sound {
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
		}
		public void Stop() {
			playing_ = false;
		}
		/** 再生してから止めるまで(長さは持たない) */
		public bool IsPlaying() {
			return playing_;
		}
	}
}
