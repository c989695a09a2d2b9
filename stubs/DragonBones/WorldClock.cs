// Stand-in for the DragonBones runtime: the clock type named by the project's IAnimatable. Nothing
// here calls on it.
namespace DragonBones
{
    public class WorldClock
    {
    }
}
