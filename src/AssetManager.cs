using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using UnityEngine.Events;

public class AssetManager{
    //支持加载的资源后缀
    List<String> _supportExtension = new List<String>() { ".obj", ".sheet" };

    /// <summary>
    /// _resIndex counts finished items and _resCount holds the queue size at the start; both are
    /// floats so their division gives a fraction.
    /// </summary>
    private float _resIndex;
    private float _resCount;
    private float _currentRadio;
    private UnityAction<float> _progress;
    private bool _isLoading = false;

    /// <summary>
    /// Each entry is a two-item list: the name first, the load path second.
    /// </summary>
    Queue<List<String>> _queue = new Queue<List<String>> ();
    Dictionary<String, object> _objects = new Dictionary<String, object>();
    Dictionary<String, TPSpriteSheet> _tpSheets = new Dictionary<String, TPSpriteSheet>();

    public void destroy() {
        // Replaces both stores; the pending queue and the loading state are left as they are.
        this._objects = new Dictionary<String, object> ();
        this._tpSheets = new Dictionary<String, TPSpriteSheet> ();
    }

    //添加一个对象
    public void addObject(String name,object obj) {
        // Dictionary.Add throws on a name that is already stored.
        this._objects.Add (name, obj);
    }

    //获取一个对象
    public T getObject<T>(String name) {
        if (this._objects.ContainsKey (name)) {
            // Throws InvalidCastException if the stored value is not a T; a missing name gives
            // default(T).
            return (T)this._objects [name];
        }

        return default(T);
    }

    //移除一个对象
    public void removeObject(String name) {
        if (this._objects.ContainsKey (name)) {
            this._objects.Remove (name);
        }
    }

    //添加一个TP图集
    public void addTpSheet(String name,TPSpriteSheet sheet) {
        this._tpSheets.Add (name, sheet);
    }

    //获取一个TP图集
    public TPSpriteSheet getTpSheet(String name) {
        if (this._tpSheets.ContainsKey (name)) {
            return this._tpSheets [name];
        }

        return null;
    }

    //移除一个TP图集
    public void removeTpSheet(String name) {
        if (this._tpSheets.ContainsKey (name)) {
            this._tpSheets.Remove (name);
        }
    }

    //获取一个Sprite
    public Sprite getSprite(String name) {
        Sprite sp = null;
        // Sheets are searched in dictionary enumeration order, and the first one that yields a
        // non-null sprite wins.
        foreach (String key in this._tpSheets.Keys) {
            sp = this._tpSheets [key].getSprite (name);

            if (sp != null) {
                return sp;
            }
        }

        return null;
    }

    //加入队列
    public void enqueue(object assets) {
        if (assets is DirectoryInfo) {
            FileInfo[] fis = (assets as DirectoryInfo).GetFiles ();
            foreach (var item in fis) {
                if (this._supportExtension.Contains (item.Extension)) {
                    String path = this.getFileLoadPath (item.FullName);
                    if (!String.IsNullOrEmpty (path)) {
                        // The name is the file name with its extension text removed, so
                        // "hero.sheet" becomes "hero".
                        this.enqueueWithName (item.Name.Replace (item.Extension, ""), path);
                    }
                }
            }
        } else if(assets is FileInfo) {
            FileInfo fi = (FileInfo)assets;
            if (this._supportExtension.Contains (fi.Extension)) {
                String path = this.getFileLoadPath (fi.FullName);
                if (!String.IsNullOrEmpty (path)) {
                    this.enqueueWithName (fi.Name.Replace (fi.Extension, ""), path);
                }
            }
        }
    }

    //获取文件加载路径
    private String getFileLoadPath(String path) {
        path = ("file://" + path);

        return path;
    }

    //自定义名字和路径入队
    public void enqueueWithName(String name,String path) {
        this._queue.Enqueue (new List<String>(){ name,path});
    }

    //开始队列资源加载
    public void loadQueue(UnityAction<float> progress) {
        // Nothing happens while a run is in progress or when nothing is queued, and the progress
        // callback is not called in either case.
        if (this._queue.Count == 0 || this._isLoading) {
            return;
        }

        this._resIndex = 0;
        this._resCount = this._queue.Count;
        this._currentRadio = this._resIndex / this._resCount;
        this._progress = progress;
        this._isLoading = true;

        var res = this._queue.Dequeue();

        this.loadRes (res [0], res [1], this.loadResProgress);
    }

    //资源加载进度
    private void loadResProgress(float progress) {
        // A value of 1 marks one item as finished, whether it loaded or failed.
        if (progress == 1) {
            this._resIndex++;

            this._currentRadio = this._resIndex / this._resCount;

            // With 2 items, index 2 divided by count 2 gives exactly 1, which ends the run and
            // sends a final 1.
            if (this._currentRadio == 1) {
                this._isLoading = false;
                _progress (1);
                _progress = null;
            } else if (this._queue.Count > 0) {
                var res = this._queue.Dequeue ();
                this.loadRes (res[0],res[1],this.loadResProgress);
            }
        } else {
            // With 4 items and the second one half loaded: 1/4 + (1/4)*0.5 = 0.375.
            this._progress (this._currentRadio + (1.0f / this._resCount) * progress);
        }
    }

    [Obsolete]
    private void loadRes(String name,String path,UnityAction<float> progressFunc) {
        // The branch below depends on this, so a path ending in hero.obj takes the ".obj" case.
        String extension = Path.GetExtension (path);

        AssetLoader.loadAssets (path, (WWW www) => {
            if (extension == ".obj") {
                // .obj bundles are stored as the string form of their main asset.
                this.addObject (name, www.assetBundle.mainAsset.ToString ());
            } else if(extension == ".sheet") {
                
                UnityEngine.Object[] objs = www.assetBundle.LoadAllAssets();
                TPSpriteSheet tpSheet = new TPSpriteSheet(objs[0] as Texture2D, objs[1].ToString());
                this.addTpSheet(name,tpSheet);
            }

            // Releases the bundle data; the sheet's texture and the stored text stay available.
            www.assetBundle.Unload (false);

            progressFunc (1);
        }, (float progress) => {
            progressFunc(progress);
        },(string errorTxt) => {
            // An error is reported as completion so the queue moves on to its next item; nothing
            // is stored under that name.
            progressFunc(1);
        });
    }
}
