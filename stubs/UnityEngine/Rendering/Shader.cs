// Stand-in for UnityEngine.Shader (Unity engine): a named shader; Find gives the same instance for the same name. A shader declares _Color and _MainTex (read by Material.HasProperty).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_ByName = new Dictionary<string, Shader>();

        internal readonly HashSet<string> m_Properties = new HashSet<string> { "_Color", "_MainTex" };

        public Shader()
        {
        }

        public static Shader Find(string name)
        {
            if (name == null)
                return null;
            Shader s;
            if (!s_ByName.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                s_ByName[name] = s;
            }
            return s;
        }
    }
}
