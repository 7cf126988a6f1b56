// Stand-in for the Unity engine (UnityEngine.dll): see README.md.
namespace UnityEngine { }
