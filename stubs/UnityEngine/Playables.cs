// Stand-in for UnityEngine.Playables.PlayableDirector: a timeline player that only records that it
// was told to play.
namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour
    {
        public PlayState state { get; private set; }
        public void Play() => state = PlayState.Playing;
    }
}
