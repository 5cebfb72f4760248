// Stand-in for ControlFreak2: a touch pad that reports being touched this frame.
using UnityEngine;

namespace ControlFreak2
{
    public class TouchTrackPad : MonoBehaviour
    {
        public bool JustPressed()
        {
            return Input.GetMouseButtonDown(0);
        }
    }
}
