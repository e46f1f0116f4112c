/*
 * Compile-time constants shared by the plugin: the license module id, the Sentry and ELK
 * endpoints, the release identity, and project names used as Serilog properties and tags.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string SentryDsn = "https://00000000000000000000000000000000@sentry.example/15";
        public const string ElkUrl = "https://crm4rest.elk.example";
        public const string ReleaseVersion = "10.9.21";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = "Plugin.SailPlayPlugin";
    }
}
