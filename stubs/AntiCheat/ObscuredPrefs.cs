// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs: typed values in PlayerPrefs, key and value XOR-ed with the crypto key and Base64-coded.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static byte[] cryptoKey = Encoding.UTF8.GetBytes("default");
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        public static void SetNewCryptoKey(string newKey)
        {
            cryptoKey = Encoding.UTF8.GetBytes(newKey);
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(inv)); }
        public static void SetLong(string key, long value) { Set(key, 'l', value.ToString(inv)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString(inv)); }
        public static void SetString(string key, string value) { Set(key, 's', value); }
        public static void SetBool(string key, bool value) { Set(key, 'b', value ? "1" : "0"); }

        // A missing key, or one stored with another type, reads 0, "" or false.
        public static int GetInt(string key)
        {
            int v;
            int.TryParse(Get(key, 'i'), NumberStyles.Integer, inv, out v);
            return v;
        }

        public static long GetLong(string key)
        {
            long v;
            long.TryParse(Get(key, 'l'), NumberStyles.Integer, inv, out v);
            return v;
        }

        public static float GetFloat(string key)
        {
            float v;
            float.TryParse(Get(key, 'f'), NumberStyles.Float, inv, out v);
            return v;
        }

        public static string GetString(string key) { return Get(key, 's') ?? ""; }
        public static bool GetBool(string key) { return Get(key, 'b') == "1"; }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(Encrypt(key));
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        // The stored value is the type tag followed by the text of the value.
        static void Set(string key, char tag, string value)
        {
            PlayerPrefs.SetString(Encrypt(key), Encrypt(tag + value));
        }

        static string Get(string key, char tag)
        {
            string name = Encrypt(key);
            if (!PlayerPrefs.HasKey(name))
            {
                return null;
            }
            string s = Encoding.UTF8.GetString(Xor(Convert.FromBase64String(PlayerPrefs.GetString(name))));
            return s.Length > 0 && s[0] == tag ? s.Substring(1) : null;
        }

        static string Encrypt(string text)
        {
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text)));
        }

        static byte[] Xor(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] ^= cryptoKey[i % cryptoKey.Length];
            }
            return bytes;
        }
    }
}
