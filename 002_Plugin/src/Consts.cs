/*
 * Constants, most of them read by the entry point: the licence module id for its attribute, the
 * Sentry sink settings, and the project, source and release values that tag log events.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string SentryDsn = "https://00000000000000000000000000000000@sentry.example/15";
        public const string ElkUrl = "https://logs.example";
        public const string ReleaseVersion = "10.10.21";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = "Plugin.SailPlayPlugin";
    }
}
