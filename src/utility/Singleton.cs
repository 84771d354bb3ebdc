namespace utility {
    /// <summary>
    /// One instance per type, made on the first getInstance.
    /// </summary>
    public class Singleton<T> where T : class, new() {
        private static T _instance;

        public static T getInstance() {
            if (_instance == null) {
                _instance = new T();
            }
            return _instance;
        }
    }
}
