/*
 * Scene singleton that loads assets of different types from Unity Resources subfolders and starts
 * the startup load of StreamingAssets bundles through an AssetManager. The instance is published
 * in Start, so it is null for any code that runs earlier.
 */
using UnityEngine;
using UnityEngine.Events;
using System.IO;

public class GameAssets : MonoBehaviour {
    private static GameAssets _instance;
    private AssetManager _assetManager;

    public static GameAssets instance{
        get { return _instance; }
    }

    public AssetManager assetManager{
        get { return _assetManager; }
    }

    void Start () {
        _instance = this;
    }

    public GameObject loadModel(string path){
        // The as cast gives null when the resource is missing or is of another type.
        return loadResource ("model/" + path) as GameObject;
    }

    public GameObject loadEffect(string path){
        return loadResource ("effects/" + path) as GameObject;
    }

    public GameObject loadUI(string path){
        return loadResource ("panels/" + path) as GameObject;
    }

    public AudioClip loadAudioClip(string path){
        return loadResource ("sounds/" + path) as AudioClip;
    }

    public Material loadMaterial(string path){
        return loadResource ("Materials/" + path) as Material;
    }

    public string loadCfgRes(string path){
        // Relies on the loaded object's ToString giving its text, and throws
        // NullReferenceException when the path finds nothing.
        return loadResource("file/" + path).ToString();
    }

    public UnityEngine.Object loadResource(string path){
        return UnityEngine.Resources.Load (path);
    }

    public void initStarpRes(UnityAction callBack){
        // Each call replaces the manager, dropping anything loaded before.
        _assetManager = new AssetManager();

        // GetFiles throws DirectoryNotFoundException if either folder is absent.
        this._assetManager.enqueue(new DirectoryInfo(Application.streamingAssetsPath + "/datas/"));
        this._assetManager.enqueue(new DirectoryInfo(Application.streamingAssetsPath + "/spriteSheet/"));

        // The callback runs only when overall progress reaches 1. If neither folder holds .obj or
        // .sheet files, loadQueue returns at once and the callback never runs.
        this._assetManager.loadQueue((float progress) => {
            if (progress == 1) {
                callBack();
            }
        });
    }
}
