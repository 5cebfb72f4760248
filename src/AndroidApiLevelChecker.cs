/*
 * Reads the Android SDK_INT at startup and stores it in apilevel.
 */
using UnityEngine;

public class AndroidApiLevelChecker : MonoBehaviour
{

    public int apilevel;

    void Start()
    {

        using (AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION"))
        {
            apilevel = version.GetStatic<int>("SDK_INT");
        }

    }

}
