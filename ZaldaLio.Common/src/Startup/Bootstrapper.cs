/*
 * Exposes a static Initialize method kept out of inlining, next to a static initialized flag.
 */
namespace Startup {
    internal class Bootstrapper {
        private static bool isInitialized;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Initialize() { }
    }
}
