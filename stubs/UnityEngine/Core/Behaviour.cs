// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled and disabled (OnEnable/OnDisable).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (m_GameObject == null || m_Destroyed || !m_GameObject.IsLive || !m_GameObject.activeInHierarchy)
                    return;
                if (value)
                    EngineLoop.ActivateComponent(this);
                else
                    EngineLoop.DisableComponent(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }

        internal override bool MessagesEnabled { get { return m_Enabled; } }
    }
}
