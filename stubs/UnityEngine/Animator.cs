// Part of the stand-in for Unity's engine: Animator and RuntimeAnimatorController (no animation is played).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void Play(string stateName) { }
        public void PlayInFixedTime(string stateName) { }
        public void StopPlayback() { }
    }
}
