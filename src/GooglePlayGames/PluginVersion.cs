/*
 * Version identifiers for the plugin, kept as compile-time constants with no runtime logic;
 * because each is const, code in other assemblies gets these values copied in when it is built.
 */
namespace GooglePlayGames
{
    public class PluginVersion
    {
        public const string BaseCommitVersion = "00911";

        public const string PluginCommitVersionHex = "00927a";

        public const string HeadCommitVersion = "00930";

        public const string ReleaseCommitVersion = "00928";

        public const string UnityPackageCommitVersion = "00935";

        /// <summary>
        /// Stored as an int, unlike the string identifiers.
        /// </summary>
        public const int VersionCode = 2369;

        public const string VersionString = "0.9.41";

        public const string UnityPackageMd5 = "00915";

        public const string Assemblies = "00934";

        public const string UnityPackageHeadCommit = "00941";

        public const int BundleId = 10200000;

        public const string UnityVersion = "10+";
    }
}
