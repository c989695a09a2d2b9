/*
 * Unity-side texture data that adds nothing beyond TextureData's own construction.
 */
using UnityEngine;

namespace DragonBones
{
    public class UnityTextureData : TextureData
    {
        public UnityTextureData() : base()
        {
        }
    }
}
