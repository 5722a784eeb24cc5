// Stand-in for the maker's framework (java.util): Java's synchronized Vector.
namespace java.util {
	using System.Collections.Generic;

	public class Vector<T> {
		private List<T> list_ = new List<T>();

		public void Add(T element) {
			lock (list_) {
				list_.Add(element);
			}
		}
		public void AddElement(T element) {
			Add(element);
		}
		public T ElementAt(int index) {
			lock (list_) {
				return list_[index];
			}
		}
		public int Size() {
			lock (list_) {
				return list_.Count;
			}
		}
		public void RemoveElementAt(int index) {
			lock (list_) {
				list_.RemoveAt(index);
			}
		}
		public void RemoveAllElements() {
			lock (list_) {
				list_.Clear();
			}
		}
	}

	/** The raw Vector: elements are objects. */
	public class Vector : Vector<object> {
	}
}
