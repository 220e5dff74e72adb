/*
 * Compile-time values shared by the entry point: the license module id for its attribute, and the
 * project and release strings used in logging, Sentry tags and startup.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;

        /// <summary>
        /// Sentry destination read by the entry point's logger setup.
        /// </summary>
        public const string SentryDsn = "https://PUBLIC_KEY_PLACEHOLDER@sentry.example/15";
        public const string ElkUrl = "https://elk.example";
        public const string ReleaseVersion = "10.10.11.1";
        public const string ReleaseType = "official";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        
        #region Plugin constants

        #region Common constants

        /// <summary>
        /// Имя плагина
        /// </summary>
        public const string PluginName = "Plugin.SailPlayPlugin";

        #endregion

        #endregion
    }
}
