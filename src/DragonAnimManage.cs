using UnityEngine;
using DragonBones;

/// <summary>
/// 龙骨动画管理: plays, stops and queries the animations of DragonBones armatures. A play count
/// of -1 repeats until stopped.
/// </summary>
public class DragonAnimManage
{
    private static DragonAnimManage instance;

    public static DragonAnimManage GetInstance()
    {
        if (instance == null)
        {
            instance = new DragonAnimManage();
        }
        return instance;
    }

    public void PlayAnimation(UnityArmatureComponent armature, string animName, int playTimes)
    {
        armature.animation.Play(animName, playTimes);
    }

    /// <summary>
    /// Plays the animation of the armature on obj once.
    /// </summary>
    public void PlayAnimation(GameObject obj, string animName)
    {
        PlayAnimation(obj.GetComponent<UnityArmatureComponent>(), animName, 1);
    }

    public void StopAnimation(UnityArmatureComponent armature)
    {
        armature.animation.Stop();
    }

    public bool AnimIsPlaying(UnityArmatureComponent armature)
    {
        return armature.animation.isPlaying;
    }
}
