/*
 * Groups the assigned atlases by packingTag on first access and caches the result.
 */
namespace Lanbeno.Component {
  using UnityEngine;
  using System.Collections.Generic;

  public class SpriteAtlasEditorManager : MonoBehaviour {
    public SpriteAtlas[] spriteAtlases;
    public string[] packingTags;
    public IDictionary<string, List<SpriteAtlas>> _spriteAtlasList;

    public IDictionary<string, List<SpriteAtlas>> spriteAtlasList {
      get {
        // Built only once, so later edits to spriteAtlases are not reflected. Null entries are
        // skipped.
        if (_spriteAtlasList == null) {
          _spriteAtlasList = new Dictionary<string, List<SpriteAtlas>>();
          for (var i = 0; i < spriteAtlases.Length; i++) {
            SpriteAtlas spriteAtlas = spriteAtlases[i];
            if (spriteAtlas == null) {
              continue;
            }
            string packingTag = spriteAtlas.packingTag;
            if (!_spriteAtlasList.ContainsKey(packingTag)) {
              _spriteAtlasList.Add(packingTag, new List<SpriteAtlas>());
            }
            _spriteAtlasList[packingTag].Add(spriteAtlas);
          }
        }
        return _spriteAtlasList;
      }
    }
  }
}
