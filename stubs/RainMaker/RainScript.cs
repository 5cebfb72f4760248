// Stand-in for DigitalRuby RainMaker: the rain effect and the camera it renders for.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript : MonoBehaviour
    {
        public Camera CameraSerialized;
    }
}
