using UnityEngine;

namespace ME.Assets
{
    public static class PackageConfig
    {
        public const string InvalidAsset = "Invalid Asset";

        /// <summary>
        /// Files with this extension will be treated as a PackageManifest file
        /// </summary>
        public const string ScriptedObjectManifestPackageExtension = ".deprecated";

        /// <summary>
        /// Files that will be recognized as ScriptedObject files will use this extension
        /// </summary>
        public const string ScriptedObjectExtension = ".asset";

        public const string PackageRoot = "Assets/Package/";

        public const string PackageStoreRoot = PackageRoot + "Store/";
        public const string PackageExporterRoot = PackageRoot + "Exporter/";

        /// <summary>
        /// Number of package downloads allowed at the same time.
        /// </summary>
        public const int CONCURRENT_DOWNLOADS = 1;
        public const float DELAY_FOR_DESTROY = 180f;

        public const string PackageRelativePath = "bundle/";
        public const string ContentRoot = "bundle/";

        /// <summary>
        /// Suffix appended after PackageExtension for a package's encrypted local meta file, e.g.
        /// "&lt;cache&gt;&lt;path&gt;.pkg.meta".
        /// </summary>
        public const string DownloaderMetaExtension = ".meta";
        public const string ContentType = "application/octet-stream";

        public const string ManifestName = "manifest";
        public const string SharedName = "shared";
        public const string PackageExtension = ".pkg";

        /// <summary>
        /// Root of the local package cache; it must end with a separator, because localPath
        /// concatenates it directly with the package path.
        /// </summary>
        public static string PackageCachePath = null;
	}
}
