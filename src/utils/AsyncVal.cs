namespace utils
{
    /// <summary>
    /// One value handed between the worker thread and the main thread; reads and writes are locked
    /// so a struct is never seen half-written.
    /// </summary>
    public class AsyncVal<T>
    {
        private readonly object _lock = new object();
        private T _val;

        public T val
        {
            get { lock (_lock) { return _val; } }
            set { lock (_lock) { _val = value; } }
        }
    }
}
