/*
 * Looks up sprites by name and tracks, in a static dictionary shared by all atlases, atlases with
 * a usage counter.
 */
namespace Lanbeno.Component {
  using UnityEngine;
  using System.Collections.Generic;

  public class SpriteAtlas : MonoBehaviour {
    public Sprite[] sprites;
    public string packingTag;
    private IDictionary<string, Sprite> spriteDic;
    private static IDictionary<string, SpriteAtlas> spriteAtlas = new Dictionary<string, SpriteAtlas>();
    public bool isRestoreAtlas; // アトラスを保持するかどうか。true : 保持する。
    [HideInInspector]
    public string path;
    private int counter;

    /// <summary>
    /// SpriteAtlasからSpriteを返す
    /// </summary>
    /// <returns>The sprite.</returns>
    /// <param name="spriteName">Sprite name.</param>
    public Sprite GetSprite(string spriteName) {
      // The name lookup is built once on first use. Null entries are skipped, and duplicate sprite
      // names make Dictionary.Add throw.
      if (spriteDic == null) {
        spriteDic = new Dictionary<string, Sprite>();
        for (var i = 0; i < sprites.Length; i++) {
          if (sprites[i] == null) {
            continue;
          }
          spriteDic.Add(sprites[i].name, sprites[i]);
        }
      }
      if (spriteDic.ContainsKey(spriteName)) {
        return spriteDic[spriteName];
      }
      return null;
    }

    public void Increment() {
      counter++;
    }

    /// <summary>
    /// When the count reaches zero, the entry keyed by path leaves the shared dictionary.
    /// </summary>
    public void Decrement() {
      counter--;
      if (counter.Equals(0)) {
        spriteAtlas.Remove(path);
      }
    }

    public static SpriteAtlas GetSpriteAtlas(string atlasName) {
      SpriteAtlas atlas = null;
      if (spriteAtlas.ContainsKey(atlasName)) {
        atlas = spriteAtlas[atlasName];
      } else {
        atlas = Cache.GetUnityObject<SpriteAtlas>(atlasName);
        // Treats a destroyed Unity object as missing.
        if (atlas != null && atlas.Equals(null)) {
          atlas = null;
        }
      }
      if (atlas == null) { return atlas; }
      // Each successful lookup adds one use, to be balanced by Decrement.
      atlas.Increment();
      return atlas;
    }
  }
}
