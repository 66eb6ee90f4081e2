/*
 * Static helpers: an angle and a distance in the XY plane, a coroutine that runs an action after a
 * delay, a seconds-since-1970 conversion, and a stopwatch that logs how long an action takes in
 * milliseconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Diagnostics;

public class MyFunction
{

    /// <summary>
    /// 取得角度 +180度～-180度
    /// </summary>
    public static float Angle180(Vector3 direction)
    {
        direction.z = 0;
        // Vector3.Angle is unsigned (0 to 180), so the sign comes from Y once Z is zeroed: (0, 1)
        // gives 90 and (0, -1) gives -90.
        if (direction.y >= 0)
        {
            return Vector3.Angle(direction, Vector3.right);
        }
        else
        {
            return Vector3.Angle(direction, Vector3.right) * -1;
        }

    }

    /// <summary>
    /// 取得角度 360度～0度
    /// </summary>
    public static float Angle360(Vector3 direction)
    {
        direction.z = 0;
        if (direction.y >= 0)
        {
            return Vector3.Angle(direction, Vector3.right);
        }
        else
        {
            // The lower half maps to the range 180 to 360, so (0, -1) gives 360 - 90 = 270.
            return 360 - Vector3.Angle(direction, Vector3.right);
        }

    }

    /// <summary>
    /// 取得2點距離(我只有xy)
    /// </summary>
    public static float Distance(Vector3 pos1, Vector3 pos2)
    {
        pos1.z = 0;
        pos2.z = 0;
        return (pos1 - pos2).magnitude;
    }

    /// <summary>
    /// 延遲執行
    /// </summary>
    public static IEnumerator DelayDo(System.Action action, float DelayTime)
    {
        // Runs only if the caller starts it with StartCoroutine, and the wait uses scaled game
        // time.
        yield return new WaitForSeconds(DelayTime);
        action();
    }

    /// <summary>
    /// 將時間DateTime轉成相對於1970/1/1的秒數
    /// </summary>
    public static Int32 ConvertDateTimeInt(DateTime time)
    {
        // The epoch is taken as local midnight on 1 January 1970, so the result counts seconds
        // from that local time and is cut to Int32.
        DateTime StandTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (Int32)(time - StandTime).TotalSeconds;
    }

    /// <summary>
    /// 總之就是測試方法執行時間
    /// 1秒=1000豪秒
    /// </summary>
    public static void PrintActionTime(System.Action action)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        action.Invoke();
        sw.Stop();
        UnityEngine.Debug.Log(sw.Elapsed.TotalMilliseconds);
    }

}
