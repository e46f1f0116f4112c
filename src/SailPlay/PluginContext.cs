using Serilog;

namespace Plugin.SailPlay
{
    /// <summary>
    /// The module's own context, beside the host's Resto.Front.Api.PluginContext.
    /// </summary>
    public static class PluginContext
    {
        public static ILogger Log { get; private set; }

        /// <summary>
        /// Runs right after the logger is configured and takes the module's logger from it.
        /// </summary>
        public static void Initialize()
        {
            Log = Serilog.Log.ForContext("SourceContext", "Plugin.SailPlay");
        }
    }
}
