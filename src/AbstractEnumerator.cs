/*
 * Base for collections whose subclasses supply _GetItem and _GetSize; each enumeration request,
 * generic or not, hands back a fresh Enumerator built over this object.
 */
using System.Collections;
using System.Collections.Generic;

namespace SellaVo
{
    public abstract partial class AbstractEnumerator<T> : IEnumerable<T>
    {
        internal abstract T _GetItem(int aIndex);
        internal abstract int _GetSize();

        public AbstractEnumerator()
        {
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            return new Enumerator(this);
        }

        public virtual IEnumerator GetEnumerator2()
        {
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator2();
        }
    }
}
