/*
 * Reads a text asset by path through a disposable AssetReader and returns its bytes or its text.
 * Both methods return null for an empty path, a missing asset or any exception, which is logged.
 * The using block disposes the reader even on early return.
 */
using System;
using UnityEngine;

namespace ME.Assets
{
public static class TextAssetReader
{
    public static byte[] ReadAllBytes(string path)
    {
        if (string.IsNullOrEmpty(path)) return null;
        try
        {
            using (var assetHandle = new AssetReader<TextAsset>(path))
            {
                var textAsset = assetHandle.GetObject();
                if (textAsset != null) return textAsset.bytes;

                if (Debug.isDebugBuild) Debug.LogWarningFormat("{0} missing", assetHandle.url);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        return null;
    }

	/// <summary>
	/// Same steps as ReadAllBytes, but returns the decoded text.
	/// </summary>
	public static string Read(string path)
    {
        if (string.IsNullOrEmpty(path)) return null;
        try
        {
            using (var assetHandle = new AssetReader<TextAsset>(path))
            {
                var textAsset = assetHandle.GetObject();
                if (textAsset != null) return textAsset.text;

				if (Debug.isDebugBuild) Debug.LogWarningFormat("{0} is missing in {1} [{2}]", path, assetHandle, textAsset);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        return null;
    }
}
}
