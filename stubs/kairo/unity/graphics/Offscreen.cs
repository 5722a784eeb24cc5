// Stand-in for the maker's framework (kairo.unity.graphics): an offscreen render target (only declared by src).
namespace kairo.unity.graphics {
	public class Offscreen {
	}
}
