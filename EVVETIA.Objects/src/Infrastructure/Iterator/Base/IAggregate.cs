namespace EVVETIA.Objects.Infrastructure.Iterator.Base
{
    /// <summary>
    /// logic to extract indivisual entities of the collection regardless of its type
    /// </summary>
    public interface ICollectionIterator
    {
        bool Read();                //moves to next
        bool IsNext();              //check if there is another component
        /// <summary>
        /// Returns object, so callers cast to the element type of the collection.
        /// </summary>
        object Current();           //retrieves current element of the collection
    }

    public enum DerivedCollectionType
    {
        /// <summary>
        /// ArrayList is 0, so an unset value reads as ArrayList.
        /// </summary>
        ArrayList = 0,
        DataTable = 1
    }

    public interface IDerivedCollectionAggregate
    {
        int Count { get; }
        DerivedCollectionType CollectionType { get; }
    }
}
