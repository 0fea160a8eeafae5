namespace TorvoNo
{
    /// <summary>
    /// One lazily made instance of T, shared by every caller.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T _instance;
        private static readonly object Syslock = new object();

        public static T Instance
        {
            get
            {
                lock (Syslock)
                {
                    if (_instance == null)
                    {
                        _instance = new T();
                    }
                    return _instance;
                }
            }
        }
    }
}
