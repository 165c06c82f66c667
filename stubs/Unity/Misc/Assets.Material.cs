// Stand-in for the Unity engine: Material.GetTextureScale and GetTextureOffset (a texture
// property's tiling and offset; Unity's default is scale (1,1), offset (0,0)).
namespace UnityEngine
{
    public partial class Material
    {
        public Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", Vector2.one); }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }
    }
}
