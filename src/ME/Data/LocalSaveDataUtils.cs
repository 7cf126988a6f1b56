/*
 * Wraps PlayerPrefs so that every key is prefixed with the main player's guid, keeping each
 * player's flags, integers and timestamps apart on one device.
 */
using System;
using UnityEngine;
using ME.Entity;

namespace ME.Data
{
    public static class LocalSaveDataUtils
    {
        /// <summary>
        /// A missing key reads as 0, so an unset flag is false.
        /// </summary>
        public static bool GetSaveState(string key)
        {
            return PlayerPrefs.GetInt(PlayerManager.mainPlayer.guid + key) > 0;
        }


        public static void SetSaveState(string key)
        {
            PlayerPrefs.SetInt(PlayerManager.mainPlayer.guid + key, 1);
        }

        public static int GetSaveValue(string key)
        {
            return PlayerPrefs.GetInt(PlayerManager.mainPlayer.guid + key);
        }

        public static void SetSaveValue(string key, int value)
        {
            PlayerPrefs.SetInt(PlayerManager.mainPlayer.guid + key, value);
        }

        /// <summary>
        /// Timestamps are kept as strings since PlayerPrefs stores no long; a missing key gives 0
        /// and a non-numeric string makes Int64.Parse throw.
        /// </summary>
        public static long GetSaveTimeStamp(string key)
        {
            key = PlayerManager.mainPlayer.guid + key;
            if (PlayerPrefs.HasKey(key))
            {
                string longStr = PlayerPrefs.GetString(key);
                return Int64.Parse(longStr);
            }
            return 0;
        }
        public static void SetSaveTimeStamp(string key, long time)
        {
            key = PlayerManager.mainPlayer.guid + key;
            PlayerPrefs.SetString(key, time.ToString());
        }

        /// <summary>
        /// Both scene-object methods build the key as "SceneObject_" + id, so the getter's
        /// preposingID and the setter's id address the same flag.
        /// </summary>
        public static bool GetUnlockedSceneObjectSave(int preposingID)
        {
            string key = "SceneObject_" + preposingID;
            return GetSaveState(key);
        }
        public static void SetUnlockedSceneObjectSave(int id)
        {
            string key = "SceneObject_" + id;
            SetSaveState(key);
        }
    }
}
