// Stand-in for the DragonBones runtime: the armature component and its animation player. No
// skeleton is drawn; a named animation runs for one second a play, and a play count of 0 or less
// (-1 from the game) loops until stopped.
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        const float PlayLength = 1f;

        // Kept here rather than in the Animation, so that a copy made by Instantiate has its own.
        internal bool isPlaying;
        internal bool loops;
        internal float timeLeft;

        public Animation animation
        {
            get { return new Animation(this); }
        }

        internal void Play(string animationName, int playTimes)
        {
            loops = playTimes <= 0;
            timeLeft = PlayLength * playTimes;
            isPlaying = true;
        }

        void Update()
        {
            if (!isPlaying || loops) return;
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0) isPlaying = false;
        }
    }

    public class Animation
    {
        readonly UnityArmatureComponent armature;

        internal Animation(UnityArmatureComponent armature)
        {
            this.armature = armature;
        }

        public bool isPlaying
        {
            get { return armature.isPlaying; }
        }

        public void Play(string animationName, int playTimes = -1)
        {
            armature.Play(animationName, playTimes);
        }

        public void Stop()
        {
            armature.isPlaying = false;
        }
    }
}
