using System;

namespace DragonBones
{
    /// <summary>
    /// - The frame event value of Sound.
    /// </summary>
    /// <version>DragonBones 5.0</version>
    /// <language>en_US</language>
    public enum EventType
    {
        /// <private/>
        None = -1,
        /// <private/>
        Frame = 10,
        /// <private/>
        Sound = 11
    }

    /// <summary>
    /// - The frame event value of Action.
    /// </summary>
    /// <see cref="DragonBones.EventType"/>
    /// <version>DragonBones 4.5</version>
    /// <language>en_US</language>
    public enum ActionType
    {
        /// <private/>
        None = -1,
        Play = 0
    }

    /// <private/>
    internal enum TweenType
    {
        None = 0,
        Once = 1,
        Always = 2
    }

    internal enum BoneTransformDirty
    {
        None = 0,
        Self = 1,
        All = 2
    }

    /// <summary>
    /// - The display type.
    /// </summary>
    /// <version>DragonBones 5.0</version>
    /// <language>en_US</language>
    public enum DisplayType
    {
        /// <private/>
        None = -1,
        /// <summary>
        /// - The display object is a regular image.
        /// </summary>
        Image = 0,
        /// <summary>
        /// - The display object is a armature.
        /// </summary>
        Armature = 1,
        /// <summary>
        /// - The display object is a <see cref="DragonBones.MeshDisplayData"/>.
        /// </summary>
        Mesh = 2,
        /// <summary>
        /// - The display object is a bounding box.
        /// </summary>
        BoundingBox = 3
    }

    /// <summary>
    /// - The bounding box type.
    /// </summary>
    /// <version>DragonBones 5.0</version>
    /// <language>en_US</language>
    public enum BoundingBoxType
    {
        /// <private/>
        None = -1,
        /// <summary>
        /// - The bounding box is a rectangle.
        /// </summary>
        Rectangle = 0,
        /// <summary>
        /// - The bounding box is a ellipse.
        /// </summary>
        Ellipse = 1,
        /// <summary>
        /// - The bounding box is a polygon.
        /// </summary>
        Polygon = 2
    }

    /// <summary>
    /// - The animation fade out mode.
    /// </summary>
    /// <version>DragonBones 4.5</version>
    /// <language>en_US</language>
    public enum AnimationFadeOutMode
    {
        None = 0,
        /// <summary>
        /// - Fade out the animation states of the same layer.
        /// </summary>
        SameLayer = 1,
        /// <summary>
        /// - Fade out the animation states of the same group.
        /// </summary>
        SameGroup = 2,
        /// <summary>
        /// - Fade out the animation states of the same layer and group.
        /// </summary>
        SameLayerAndGroup = 3,
        /// <summary>
        /// - Fade out of all animation states.
        /// </summary>
        All = 4
    }

    /// <summary>
    /// - The armature type defines the children structure of the armature.
    /// </summary>
    /// <version>DragonBones 5.0</version>
    /// <language>en_US</language>
    public enum ArmatureType
    {
        /// <private/>
        None = -1,
        /// <summary>
        /// - An armature containing multiple skeletons and multiple skins.
        /// </summary>
        Armature = 0,
        /// <summary>
        /// - A armature without skeleton, it is usually used as a texture atlas or as an animation clip.
        /// </summary>
        MovieClip = 1,
        /// <private/>
        Stage = 2
    }

    /// <summary>
    /// - The bone or slot display container.
    /// </summary>
    /// <version>DragonBones 5.1</version>
    /// <language>en_US</language>
    public enum SortingMode
    {
        /// <summary>
        /// - The bone or slot order by Z. The larger of the value, the more forward the display objects.
        /// </summary>
        SortByZ = 0,

        /// <summary>
        /// - The bone or slot order by display list. The closer to the head of the list, the closer to the vision.
        /// </summary>
        SortByOrder = 1
    }
}
