/*
 * Base for collections that hand out iterators; it stores how many elements one iterator step
 * spans, defaulting to one unless the size constructor sets it.
 */
namespace EVVETIA.Objects.Infrastructure.Iterator.Base
{
    public abstract class CollectionAggregate
    {
        private int _iteratorSize = 1;

        public abstract CollectionIterator Instantiate();

        protected int IteratorSize
        {
            get { return _iteratorSize; }
        }

        public CollectionAggregate()
        {}

        public CollectionAggregate(int iteratorSize)
        {
            _iteratorSize = iteratorSize;
        }
    }
}
