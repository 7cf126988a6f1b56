using UnityEngine;

namespace ME.Assets
{
    /// <summary>
    /// package data, include prefabs, assets ...etc
    /// </summary>
    public class PackageStore : ScriptableObject
    {
        /// <summary>
        /// don't check this asset if true
        /// </summary>
        public bool disabled;

        /// <summary>
        /// package size
        /// </summary>
        public int bundleSize;

        /// <summary>
        /// package version
        /// </summary>
        public int bundleVersion;

        /// <summary>
        /// package format
        /// </summary>
        public EFileFormat format;

        /// <summary>
        /// package signature
        /// </summary>
        public string signature;

        /// <summary>
        /// short package memo
        /// </summary>
        public string bundleMemo;

        /// <summary>
        /// Prefix placed before each asset name, like PackageInfo.prefix, when assets are resolved.
        /// </summary>
        public string prefix;

        /// <summary>
        /// who create this package?
        /// </summary>
        public string author;

        /// <summary>
        /// which computer for create?
        /// </summary>
        public string computer;

        /// <summary>
        /// what time used for create?
        /// </summary>
        public string dateTime;

        /// <summary>
        /// package is isolated?
        /// </summary>
        public bool isolated;

        /// <summary>
        /// objects insert into package
        /// </summary>
        public string[] objects;

        /// <summary>
        /// paths for objects(for optimize)
        /// </summary>
        public string[] objectPaths;

        /// <summary>
        /// where load package assets
        /// </summary>
        public string exporterPath;
    }
}
