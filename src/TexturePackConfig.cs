/*
 * Parses an atlas description with meta.size and a frames object into a name-to-Frame lookup plus
 * the atlas size in pixels. All parsing happens in the constructor; after that GetFrameInfoByName
 * is a plain hashtable lookup. Frame holds one entry's atlas rectangle, its trimmed offset, its
 * original size and whether it is stored rotated.
 */
using System.Collections;
using UnityEngine;
using GameFrameWork;

public class TexturePackConfig {
	private Hashtable FramesTable;
	private int _TextureWidth;
	private int _TextureHeight; 
	
	public TexturePackConfig(string RawJsonData) {
		ParseConfig(RawJsonData);
	}
	
	public int TextureWidth {
		get {
			return _TextureWidth;
		}
	}
	
	public int TextureHeight {
		get {
			return _TextureHeight;
		}
	}
	
	public Frame GetFrameInfoByName(string frameName)
	{
		if (FramesTable == null)
		{
			return null;
		}
		// The Hashtable indexer yields null for a missing key, so unknown names return null
		// instead of throwing.
		Frame temp = (Frame)FramesTable[frameName];
		return temp;
	}
	
	private void ParseConfig(string RawJsonData) {

		FramesTable = new Hashtable();
		Hashtable retHT = new Hashtable();
		var result = JSON.Parse(RawJsonData);
		var r = result.AsObject;
		// If the JSON root is not an object, retHT stays empty and the meta lookup below throws.
		if (r != null)
		{
			SamePropertyObjectUtil.CopyJsonToHashtable(result, retHT, false);
		}

		// These chained casts throw if any of the nested keys is missing.
		_TextureWidth = (int)((Hashtable)((Hashtable)retHT["meta"])["size"])["w"];
		_TextureHeight = (int)((Hashtable)((Hashtable)retHT["meta"])["size"])["h"];
		Hashtable FramesHashtable = (Hashtable)retHT["frames"];
		foreach (DictionaryEntry item in FramesHashtable)
		{
			string keyValue = (string)item.Key;
			Hashtable frameHashtable = (Hashtable)item.Value;
			Frame fItem = new Frame();
			fItem.x = (int)((Hashtable)frameHashtable["frame"])["x"];
			fItem.y = (int)((Hashtable)frameHashtable["frame"])["y"];
			fItem.w = (int)((Hashtable)frameHashtable["frame"])["w"];
			fItem.h = (int)((Hashtable)frameHashtable["frame"])["h"];
			fItem.source_x = (int)((Hashtable)frameHashtable["spriteSourceSize"])["x"];
			fItem.source_y = (int)((Hashtable)frameHashtable["spriteSourceSize"])["y"];
			fItem.source_w = (int)((Hashtable)frameHashtable["sourceSize"])["w"];
			fItem.source_h = (int)((Hashtable)frameHashtable["sourceSize"])["h"];
			fItem.rotated = (bool)(frameHashtable["rotated"]);
			fItem.trimmed = (bool)(frameHashtable["trimmed"]);
			FramesTable.Add(keyValue, fItem);
		}
		
		
	}
}

/// <summary>
/// frame is the rectangle within the atlas, spriteSourceSize the trimmed offset, and sourceSize the
/// untrimmed size.
/// </summary>
public class Frame
{

	public int x { get; set; }
	public int y { get; set; }
	public int w { get; set; }
	public int h { get; set; }


	public int source_x {
		get;
		set;
	}
	
	public int source_y {
		get;
		set;
	}
	
	public int source_w {
		get;
		set;
	}
	
	public int source_h {
		get;
		set;
	}
	
	public bool rotated {
		get;
		set;
	}
	
	public bool trimmed {
		get;
		set;
	}

}
