// Stand-in for the DragonBones runtime: the texture data that the project's UnityTextureData
// extends. Art is not shipped, so it holds nothing.
namespace DragonBones
{
    public class TextureData
    {
    }
}
