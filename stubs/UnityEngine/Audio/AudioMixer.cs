// Stand-in for UnityEngine.Audio.AudioMixer (Unity engine): the game only imports the UnityEngine.Audio namespace; no member is used.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
