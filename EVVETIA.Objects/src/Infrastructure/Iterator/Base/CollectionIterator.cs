/*
 * Abstract base that routes the three iterator operations to concrete subclasses.
 */
namespace EVVETIA.Objects.Infrastructure.Iterator.Base
{
    public abstract class CollectionIterator : ICollectionIterator
    {
        public abstract bool Read();
        public abstract bool IsNext();
        public abstract object Current();
    }
}
