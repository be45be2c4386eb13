/*
 * Converts between JSON text and objects with the JsonFx reader and writer.
 */
using UnityEngine;
using JsonFx.Json;

public class ObjectParser {
    //字符串转对象
    public static T json2object<T>(string json) {
        return JsonReader.Deserialize<T>(json);
    }
    //对象转字符串
    public static string object2json(object obj) {
        return JsonWriter.Serialize(obj);
    }
}
