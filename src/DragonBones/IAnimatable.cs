namespace DragonBones
{
    /// <summary>
    /// - The interface of the animatable interface.
    /// Any instance that implement this interface can be added to WorldClock instances, JS only.
    /// </summary>
    /// <see cref="DragonBones.WorldClock.Contains"/>
    /// <version>DragonBones 5.0</version>
    /// <language>en_US</language>
    public interface IAnimatable
    {
        /// <summary>
        /// - Update the animation using this method typically in the ENTER_FRAME event or with the setInterval.
        /// </summary>
        /// <param name="passedTime">- The passed time in seconds.</param>
        /// <version>DragonBones 5.0</version>
        /// <language>en_US</language>
        void AdvanceTime(float passedTime);

        /// <summary>
        /// - The clock for the animatable, used to advance the animatable instance.
        /// </summary>
        /// <version>DragonBones 5.0</version>
        /// <language>en_US</language>
        WorldClock clock { get; set; }
    }
}
