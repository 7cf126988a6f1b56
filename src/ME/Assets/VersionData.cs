/*
 * Plain value holding a code base string, a platform, and separate program and content version
 * numbers.
 */
using UnityEngine;

namespace ME.Assets
{
public struct VersionData
{
    public string codeBase;
    public EPlatform platform;
    public int program;
    public int content;

    public VersionData(string codeBase, EPlatform platform, int programVersion, int contentVersion)
    {
        this.codeBase = codeBase;
        this.platform = platform;
        program = programVersion;
        content = contentVersion;
    }
}
}
