using UnityEngine;
using System;
using UnityEngine.Events;
using System.Collections;

public class AssetLoader : MonoBehaviour {
    /// <summary>
    /// Set in Awake; if several components exist, the last one to wake is used.
    /// </summary>
    private static AssetLoader _instance;

    void Awake () {
        _instance = this;
    }

    [Obsolete]
    public static void loadTextAsset(string path,UnityAction<string> success,UnityAction<float> progress,UnityAction<string> error) {
        _instance._loadAssets(path, (WWW www) => {
            AssetBundle assets = www.assetBundle;
            success(assets.mainAsset.ToString());
            // Unload(false) releases the bundle's data but keeps objects already loaded from it.
            assets.Unload(false);
        },progress,error);
    }

    [Obsolete]
    public static void loadTPSpriteSheet(string path, UnityAction<TPSpriteSheet> success,UnityAction<float> progress,UnityAction<string> error) {
        _instance._loadAssets(path, (WWW www) => {
            AssetBundle assets = www.assetBundle;
            object[] objs = assets.LoadAllAssets();
            // Expects the first loaded object to be the texture and the second to be a text asset
            // whose string form describes the sheet.
            TPSpriteSheet tpSheet = new TPSpriteSheet(objs[0] as Texture2D, objs[1].ToString());
            success(tpSheet);
            assets.Unload(false);
        }, progress, error);
    }

    //加载AssetBundle
    [Obsolete]
    public static void loadAssetBundle(string path, UnityAction<AssetBundle> success,UnityAction<float> progress,UnityAction<string> error) {
        _instance._loadAssets(path, (WWW www) => {
            // The bundle is not unloaded here, so the caller owns it.
            success(www.assetBundle);
        },progress,error);
    }

    [Obsolete]
    public static void loadBytes(string path, UnityAction<byte[]> success,UnityAction<float> progress,UnityAction<string> error) {
        _instance._loadAssets(path, (WWW www) => {
            success(www.bytes);
        }, progress, error);
    }

    [Obsolete]
    public static void loadAssets(string path, UnityAction<WWW> success,UnityAction<float> progress,UnityAction<string> error) {
        _instance._loadAssets(path, success, progress, error);
    }

    [Obsolete]
    private void _loadAssets (string path,UnityAction<WWW> success, UnityAction<float> progress, UnityAction<string> error) {
        StartCoroutine(_doLoadAssets (path, success, progress, error));
    }

    [Obsolete]
    private IEnumerator _doLoadAssets (string path,UnityAction<WWW> success,UnityAction<float> progress,UnityAction<string> error) {
        WWW www = new WWW(path);
        // The current download fraction is reported before each yield; no progress value is sent
        // once the download is done.
        while (!www.isDone) {
            if (progress != null) {
                progress(www.progress);
            }
            yield return www;
        }

        // Exactly one of error or success runs, and only when that callback is non-null.
        if (www.error != null) {
            if (error != null) {
                error(www.error);
            }
        } else {
            if (success != null) {
                success(www);
            }
        }
    }
}
