/*
 * A ScriptableObject asset holding a list of preview entries, each with a time, a prefab, a clip
 * name, a bind string and a life value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ME.Entity
{
    public class PreviewData : ScriptableObject
    {
        public List<PreviewEntry> entries;
    }

    [System.Serializable]
    public class PreviewEntry
    {
        public bool enabled;
        public float when;
        public GameObject prefab;
        public string clipName;
        public string bind;
        public float life;
    }
}
