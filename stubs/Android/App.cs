// Stand-in for Android.App.Application: the app's process-wide context.
using Android.Content;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        private static Application current;

        public Application() { current = this; }

        /// <summary>The running app: its [Application] class once the host created it.</summary>
        public static Context Context => current ?? (current = new Application());

        public virtual void OnCreate() { }
    }
}
