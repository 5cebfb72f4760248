// Stand-in for Audience Network: the Android bridge, reading the device screen from Screen.
using UnityEngine;

namespace AudienceNetwork.Utility
{
    internal class AdUtilityBridgeAndroid : AdUtilityBridge
    {
        // Pixels per point (a point is 1/160 inch); 1 when the dpi is unknown.
        double scale()
        {
            return Screen.dpi > 0 ? Screen.dpi / 160.0 : 1.0;
        }

        public override double deviceWidth()
        {
            return Screen.width;
        }

        public override double deviceHeight()
        {
            return Screen.height;
        }

        public override double width()
        {
            return Screen.width / scale();
        }

        public override double height()
        {
            return Screen.height / scale();
        }

        public override double convert(double deviceSize)
        {
            return scale();
        }

        public override void prepare()
        {
        }
    }
}
