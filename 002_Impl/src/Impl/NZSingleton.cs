namespace Midavex.Base
{
    /// <summary>
    /// <p>Singleton that is implemented with Nested Class.(Code thread safe)</p>
    /// <p>It doesn't create singleton instance. (It is just empty singletone.)</p>
    /// <p>So If you must create specific instance, use 'NZSingletonMonobehaviour'</p>
    /// </summary>
    /// <example>
    /// Use cases:
    /// public partial class SomethingClass : NZSingleton&lt;SomethingClass&gt;
    /// {
    /// }
    /// </example>
    public class NZSingleton<T> where T : class, new()
    {
        // Instance
        public static T Instance
        {
            get { return Nested.instance; }
        }

        private class Nested
        {
            /// <summary>
            /// Nesting defers creating T until Instance is first read; the runtime runs this static
            /// initializer once, thread-safely.
            /// </summary>
            internal static readonly T instance = new T();
        }

        /// <summary>
        /// Protected so only subclasses derive from it; T still needs a public parameterless
        /// constructor for new T().
        /// </summary>
        protected NZSingleton()
        {
        }
    }
}
