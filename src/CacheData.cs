/*
 * Keeps two key-value caches: JSON-serialized objects in PlayerPrefs that last across sessions,
 * and a static in-memory dictionary that lasts while the program runs. The typed getters return
 * default(T) when a key is absent.
 */
using System.Collections.Generic;

using UnityEngine;

public class CacheData {
    private static Dictionary<string, object> RAMCacheData = new Dictionary<string, object>();

    //获取本地缓存
    public static T getLocalObject<T>(string key) {
        string json = getLocalStr(key);
        if(json != null) {
            return ObjectParser.json2object<T>(json);
        }
        return default(T);
    }

    public static void saveLocalObject(string key, object data) {
        saveLocalStr(key, ObjectParser.object2json(data));
    }

    public static string getLocalStr(string key) {
        string data = PlayerPrefs.GetString(key);
        // PlayerPrefs returns an empty string for a missing key, so an empty value and a missing
        // key are both treated as null.
        if (string.IsNullOrEmpty(data)) {
            return null;
        }
        return data;
    }

    public static void saveLocalStr(string key, string data) {
        PlayerPrefs.SetString(key, data);
    }

    public static void clearLocalData() {
        // Deletes every PlayerPrefs key, including keys not written through this class.
        PlayerPrefs.DeleteAll();
    }

    public static T getRAMData<T>(string key) {
        if (RAMCacheData.ContainsKey(key)) {
            // Throws InvalidCastException if the stored value is not a T.
            return (T)RAMCacheData[key];
        }
        return default(T);
    }

    public static void saveRAMData(string key, object data) {
        // Assigning through the indexer overwrites an existing key instead of throwing.
        RAMCacheData[key] = data;
    }

    public static void clearRAMData() {
        RAMCacheData = new Dictionary<string, object>();
    }

}
