// Stand-in for the ERP server (see README.md): the models that the requests store, in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public class Store<T>
    {
        readonly SortedDictionary<long, T> _items = new SortedDictionary<long, T>();
        readonly Func<T, long> _id;
        readonly Action<T, long> _setId;
        long _last;

        public Store(Func<T, long> id, Action<T, long> setId)
        {
            _id = id;
            _setId = setId;
        }

        public T[] All => _items.Values.ToArray();

        /// <summary>ID 0 gets the next ID; a known ID is replaced.</summary>
        public T AddOrUpdate(T model)
        {
            if (_id(model) == 0) _setId(model, _last + 1);
            _last = Math.Max(_last, _id(model));
            _items[_id(model)] = model;
            return model;
        }

        public T Find(long id) => _items.TryGetValue(id, out T model) ? model : default;

        /// <summary>True when it held any of them.</summary>
        public bool Delete(IEnumerable<T> models)
        {
            bool held = false;
            foreach (T model in models ?? Enumerable.Empty<T>()) held |= _items.Remove(_id(model));
            return held;
        }
    }
}
