using System;
using System.Threading.Tasks;

namespace Plugin.SailPlay
{
    /// <summary>
    /// Logs each unobserved task exception at Error and marks it observed, until disposed.
    /// </summary>
    public sealed class UnobservedTaskExceptionSubscription : IDisposable
    {
        public UnobservedTaskExceptionSubscription()
        {
            TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
        }

        private static void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            PluginContext.Log.Error(e.Exception, "Unobserved task exception");
            e.SetObserved();
        }

        public void Dispose()
        {
            TaskScheduler.UnobservedTaskException -= OnUnobservedTaskException;
        }
    }
}
