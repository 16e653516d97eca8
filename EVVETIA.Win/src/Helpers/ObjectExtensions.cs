namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// Null checks written as calls on the value.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// True when the value is not null.
        /// </summary>
        public static bool IsNotNull(this object value)
        {
            return value != null;
        }
    }
}
