// Stand-in for Unity's VideoPlayer: there is no video to show, so a started video reaches its end at once.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public void Play()
        {
            loopPointReached?.Invoke(this);
        }

        public void Stop() { }
    }
}
