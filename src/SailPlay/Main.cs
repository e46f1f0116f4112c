using System;
using System.Collections.Generic;

namespace Plugin.SailPlay
{
    public static class Main
    {
        /// <summary>
        /// Starts the module; what it subscribes to is pushed onto <paramref name="subscriptions"/>
        /// for EntryPoint.Dispose to release.
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            PluginContext.Log.Information("Run project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", projectName, releaseVersion, releaseType);
            subscriptions.Push(new UnobservedTaskExceptionSubscription());
        }

        public static void Stop()
        {
            PluginContext.Log.Information("Stop project");
        }
    }
}
