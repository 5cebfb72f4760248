// Stand-in for Unity Standard Assets CrossPlatformInput: a UI button that presses a named virtual button.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class ButtonHandler : MonoBehaviour
    {
        public string Name;

        public void SetDownState()
        {
            CrossPlatformInputManager.SetButtonDown(Name);
        }

        public void SetUpState()
        {
            CrossPlatformInputManager.SetButtonUp(Name);
        }
    }
}
