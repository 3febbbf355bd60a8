// A set of values given at construction.
using System.Collections.Generic;

namespace Galmevo.Utils
{
	public class Set<T> : HashSet<T>
	{
		public Set() { }

		public Set(params T[] items) : base(items) { }

		public Set(IEnumerable<T> items) : base(items) { }
	}
}
