// Stand-in for the maker's framework (kairo.unity.util): an unsynchronized vector.
namespace kairo.unity.util {
	using System.Collections.Generic;

	public class FastVector<T> {
		private List<T> list_ = new List<T>();

		public void Add(T element) {
			list_.Add(element);
		}
		public T ElementAt(int index) {
			return list_[index];
		}
		public int Size() {
			return list_.Count;
		}
		public bool Contains(T element) {
			return list_.Contains(element);
		}
		public void RemoveElement(T element) {
			list_.Remove(element);
		}
		public void RemoveElementAt(int index) {
			list_.RemoveAt(index);
		}
		/** Empties the vector, keeping its capacity. */
		public void RemoveAllElementsKeep() {
			list_.Clear();
		}
	}
}
