/*
 * IsIPhonX returns false whatever the device.
 */
using UnityEngine;

public static class IOSUtil {

    public static bool IsIPhonX()
    {
        return false;
    }
}
