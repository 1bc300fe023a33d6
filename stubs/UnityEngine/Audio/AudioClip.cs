// Stand-in for UnityEngine.AudioClip (Unity engine): a named sound of a given length (no samples are kept); the host makes clips with AudioClip.Create.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        int m_Samples;
        int m_Frequency;

        AudioClip()
        {
        }

        // Length in seconds: samples / frequency.
        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }

        public int samples
        {
            get { return m_Samples; }
        }

        // As in Unity: lengthSamples per channel at `frequency` Hz; `stream` makes no difference here.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Frequency = frequency;
            return clip;
        }
    }
}
