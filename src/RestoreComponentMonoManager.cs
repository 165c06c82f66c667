/*
 * Indexes fonts and sprite atlases assigned in the Inspector by object name so they can be looked
 * up by name; Initialize must run first, or both getters return null.
 */
using UnityEngine;
using System.Collections.Generic;
using Lanbeno.Component;

public class RestoreComponentMonoManager : ContentsBehaviour {

	private enum RESTORE_TYPE {
		FONT = 1,
		SPRITE_ATLAS,
	}

	/// <summary>
	/// Maps each kind to a table from name to array index; the getters return the array element at
	/// the stored index.
	/// </summary>
	private Dictionary<RESTORE_TYPE, Dictionary<string, int>> restoreIndexDictionary = new Dictionary<RESTORE_TYPE, Dictionary<string, int>>();
	public Font[] restoreFontArray;
	public SpriteAtlas[] restoreSpriteAtlasArray;

	public void Initialize() {
		if (!restoreIndexDictionary.ContainsKey(RESTORE_TYPE.FONT)) {
			restoreIndexDictionary.Add(RESTORE_TYPE.FONT, new Dictionary<string, int>());
		}
		// A null font array returns before the sprite atlas table is built, so GetSpriteAtlas then
		// returns null for every name.
		if (restoreFontArray == null) { return; }
		for (int index = 0; index < restoreFontArray.Length; ++index) {
			// Dictionary.Add throws on a repeated name, both when two assets share a name and when
			// Initialize runs a second time.
			restoreIndexDictionary[RESTORE_TYPE.FONT].Add(restoreFontArray[index].name, index);
		}
		if (!restoreIndexDictionary.ContainsKey(RESTORE_TYPE.SPRITE_ATLAS)) {
			restoreIndexDictionary.Add(RESTORE_TYPE.SPRITE_ATLAS, new Dictionary<string, int>());
		}
		if (restoreSpriteAtlasArray == null) { return; }
		for (int index = 0; index < restoreSpriteAtlasArray.Length; ++index) {
			restoreIndexDictionary[RESTORE_TYPE.SPRITE_ATLAS].Add(restoreSpriteAtlasArray[index].name, index);
		}
	}
	
	/// <summary>
	/// Returns null for an unknown name or before Initialize.
	/// </summary>
	public Font GetFont(string fontName) {
		if (!restoreIndexDictionary.ContainsKey(RESTORE_TYPE.FONT)) 
		{
			return null;
		}
		
		if (!restoreIndexDictionary[RESTORE_TYPE.FONT].ContainsKey(fontName)) 
		{
			return null;
		}
		int index = restoreIndexDictionary[RESTORE_TYPE.FONT][fontName];
		return restoreFontArray[index];
	}

	public SpriteAtlas GetSpriteAtlas(string spriteAtlasName) {
		
		if (!restoreIndexDictionary.ContainsKey(RESTORE_TYPE.SPRITE_ATLAS)) 
		{
			return null;
		}

		if (!restoreIndexDictionary[RESTORE_TYPE.SPRITE_ATLAS].ContainsKey(spriteAtlasName))
		{
			return null;
		}
		
		int index = restoreIndexDictionary[RESTORE_TYPE.SPRITE_ATLAS][spriteAtlasName];
		return restoreSpriteAtlasArray[index];
	}
}
