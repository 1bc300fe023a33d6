using UnityEngine;
using UnityEngine.UI;

namespace Zero
{
    /// <summary>
    /// On/off switch of the settings dialog, over a UI Toggle: Init shows the saved state, IsOn
    /// reads what the player left it at.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public class MToggle : MonoBehaviour
    {
        public Toggle toggle;

        public void Init(bool isOn)
        {
            GetToggle().isOn = isOn;
        }

        public bool IsOn()
        {
            return GetToggle().isOn;
        }

        Toggle GetToggle()
        {
            if (toggle == null)
            {
                toggle = GetComponent<Toggle>();
            }
            return toggle;
        }
    }
}
