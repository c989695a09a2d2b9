// Stand-in for the DOTween plugin's DOTweenAnimation component. Its tween is scene data, which is not
// shipped, so it only keeps the play state the game asks for.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public bool isPlaying { get; private set; }
        public bool isBackwards { get; private set; }

        public void DOPlayForward()
        {
            isPlaying = true;
            isBackwards = false;
        }

        public void DOPlayBackwards()
        {
            isPlaying = true;
            isBackwards = true;
        }

        public void DOPause()
        {
            isPlaying = false;
        }
    }
}
