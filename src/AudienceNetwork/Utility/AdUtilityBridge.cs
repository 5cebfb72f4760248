/*
 * Supplies the ad SDK's screen-size helper through one static instance chosen when the class is
 * first used: Android gets its own bridge, and every other platform gets this class with fixed
 * sizes.
 */
namespace AudienceNetwork.Utility
{
    /// <summary>
    /// Fixed screen sizes, used everywhere but on Android.
    /// </summary>
    internal class AdUtilityBridge : IAdUtilityBridge
    {
        public static readonly IAdUtilityBridge Instance;

        /// <summary>
        /// Runs once, before first access, so Instance is set before any caller reads it.
        /// </summary>
        static AdUtilityBridge()
        {
            Instance = createInstance();
        }

        private static IAdUtilityBridge createInstance()
        {
            // Only Android gets the Android bridge, whose calls go to Java.
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                return new AdUtilityBridgeAndroid();
            }
            return new AdUtilityBridge();
        }

        internal AdUtilityBridge(){}

        public virtual double deviceWidth()
        {
            return 2208;
        }

        public virtual double deviceHeight()
        {
            return 1242;
        }

        /// <summary>
        /// The logical size is half the device size (2208/2 = 1104, 1242/2 = 621), matching the
        /// factor of 2 from convert.
        /// </summary>
        public virtual double width()
        {
            return 1104;
        }

        public virtual double height()
        {
            return 621;
        }

        /// <summary>
        /// Returns 2 for any input.
        /// </summary>
        public virtual double convert(double deviceSize)
        {
            return 2;
        }

        public virtual void prepare()
        {
        }
    }
}
