/*
 * Cuts one texture into named sprites from a text config, building them all once in the
 * constructor. getSprite looks a sprite up by name, and destroy releases the texture.
 */
using System; 
using UnityEngine;
using System.Collections.Generic;

public class TPSpriteSheet {

	Texture2D texture;
	string configTxt;
	Dictionary<string,Sprite> sprites;

	public TPSpriteSheet(Texture2D texture,string configTxt){

		this.texture = texture;
		this.configTxt = configTxt;

		initSheet ();
	}

	void initSheet(){
		
		sprites = new Dictionary<string, Sprite> ();
		string[] lines = configTxt.Split ('\n');
		foreach (string line in lines) {   
			
			if (string.IsNullOrEmpty (line) || line.StartsWith("#") || line.StartsWith(":"))   
				continue;

			// Each line has the form name;x;y;w;h;pivotX;pivotY, with the rect in texture pixels
			// and the pivot normalised, for example 0.5;0.5 for the centre. A field that is not a
			// number makes float.Parse throw.
			string[] param = line.Split (';');
			if (param.Length<7) {
				return;
			}
			string name = param[0];
			float x = float.Parse (param [1]); 
			float y = float.Parse (param [2]); 
			float w = float.Parse (param [3]); 
			float h = float.Parse (param [4]); 
			float pivot_x = float.Parse (param [5]); 
			float pivot_y = float.Parse (param [6]);
			Rect rect = new Rect (x,y,w,h);
			Vector2 pivot = new Vector2 (pivot_x,pivot_y);
			Sprite sprite = Sprite.Create (texture, rect, pivot);
			// Slashes become dashes, so an entry named ui/ok must be fetched as ui-ok. On a
			// repeated name the first sprite is kept.
			sprite.name = name.Replace ("/", "-");
			if (!sprites.ContainsKey (sprite.name)) {
				sprites.Add (sprite.name, sprite);
			}
		}   


	}

	public Sprite getSprite(string name){

		if (sprites.ContainsKey (name)) {
			return sprites[name];
		}
		return null;
	}

	/// <summary>
	/// Leaves sprites null, so getSprite must not be called after this.
	/// </summary>
	public void destroy(){
		configTxt = null;
		sprites = null;
		MonoBehaviour.DestroyImmediate (texture);
		Resources.UnloadUnusedAssets ();
	}

}
