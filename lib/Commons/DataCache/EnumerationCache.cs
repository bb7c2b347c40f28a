using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.aldalin.neofiscal.Commons.DataCache
{
    /// <summary>
    /// A sequence whose items come from the factory, run once on the first enumeration; later
    /// enumerations return the same items.
    /// </summary>
    public class EnumerationCache<T> : IEnumerable<T>
    {
        private readonly Lazy<List<T>> items;

        public EnumerationCache(Func<IEnumerable<T>> factory)
        {
            this.items = new Lazy<List<T>>(() => factory().ToList());
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.items.Value.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
