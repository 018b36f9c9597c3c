// Stand-in for Code Stage Anti-Cheat Toolkit's obscured types: plain values and PlayerPrefs, nothing obscured.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        private int value;
        public static implicit operator ObscuredInt(int value) { return new ObscuredInt { value = value }; }
        public static implicit operator int(ObscuredInt obscured) { return obscured.value; }
        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredLong
    {
        private long value;
        public static implicit operator ObscuredLong(long value) { return new ObscuredLong { value = value }; }
        public static implicit operator long(ObscuredLong obscured) { return obscured.value; }
        public override string ToString() { return value.ToString(); }
    }

    public static class ObscuredPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
        /// <summary>
        /// Values land in PlayerPrefs under the key as given, so plain PlayerPrefs calls read them,
        /// unlike the toolkit's ObscuredPrefs, which encrypts keys and values.
        /// </summary>
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static string GetString(string key) { return PlayerPrefs.GetString(key); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
        public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
