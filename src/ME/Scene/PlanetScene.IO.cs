/*
 * Reader contract that loads a PlanetScene's scene data and session data from a BinaryReader and
 * reports whether its input is compressed.
 */
using System.IO;
using System.IO.Compression;
using ME.Entity;
using UnityEngine;
using ME.Assets.Proxy;

namespace ME.Scene
{
    public interface IPlanetSceneReader
    {
        bool isCompressed { get; }

        void LoadScene(PlanetScene scene, BinaryReader reader);

        void LoadSession(PlanetScene scene, BinaryReader reader);
    }
}
