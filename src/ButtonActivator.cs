// Shows an object while the virtual axis Name is positive and hides it otherwise.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class ButtonActivator : MonoBehaviour
{
    public string Name;
    public GameObject ObjectToActivate;

    void Update()
    {
        if (!ObjectToActivate)
            return;
        bool show = CrossPlatformInputManager.GetAxisRaw(Name) > 0;
        if (ObjectToActivate.activeSelf != show)
            ObjectToActivate.SetActive(show);
    }
}
