/*
 * Lazily parses JSON config text assets from Resources into string-keyed dictionaries of Level or
 * Chat. Each result is kept in the in-memory cache inherited from CacheData. The first access to a
 * property loads and parses the asset, and later accesses return the cached dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReadInfo: CacheData
{
    public static Dictionary<string, Level> GetLevel
    {
        get
        {
            // The cache key is also the resource name under "file/".
            Dictionary<string, Level> level = getRAMData<Dictionary<string, Level>>("levelTxt");

            // Null means not cached yet, so loading and parsing repeat until a non-null dictionary
            // has been stored.
            if (level == null)
            {
                level = ObjectParser.json2object<Dictionary<string, Level>>(loadCfgRes("levelTxt"));
                saveRAMData("levelTxt", level);
            }
            return level;
        }
    }

    public static Dictionary<string, Chat> GetChat
    {
        get
        {
            Dictionary<string, Chat> chats = getRAMData<Dictionary<string, Chat>>("chatTxt1");

            if (chats == null)
            {
                chats = ObjectParser.json2object<Dictionary<string, Chat>>(loadCfgRes("chatTxt1"));
                saveRAMData("chatTxt1", chats);
            }
            return chats;
        }
    }

    public static Dictionary<string, Chat> GetChat2
    {
        get
        {
            Dictionary<string, Chat> chats = getRAMData<Dictionary<string, Chat>>("chatTxt2");

            if (chats == null)
            {
                chats = ObjectParser.json2object<Dictionary<string, Chat>>(loadCfgRes("chatTxt2"));
                saveRAMData("chatTxt2", chats);
            }
            return chats;
        }
    }

    public static string loadCfgRes(string path)
    {
        // Relies on the loaded object's ToString giving its text; a missing resource throws
        // NullReferenceException.
        return loadResource("file/" + path).ToString();
    }

    public static Object loadResource(string path)
    {
        return UnityEngine.Resources.Load(path);
    }
}
