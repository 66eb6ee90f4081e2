/*
 * Checks the helpers the game uses: FitScreen scaling a background to the screen's shape,
 * extension methods that change one axis or one alpha, and MyFunction's angle, distance, time and
 * delay helpers. Each test builds its own objects and destroys them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests
{
    /// <summary>
    /// Sets the screen size before the frame in which FitScreen runs, then returns the background's
    /// resulting scale.
    /// </summary>
    static Vector3 Fit(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        GameObject background = new GameObject("Background");
        background.AddComponent<FitScreen>();
        Engine.Frame();
        Object.Destroy(background);
        return background.transform.localScale;
    }

    [Fact]
    public void FitScreenStretchesXOnAWiderScreenAndYOnANarrowerOne()
    {
        Assert.Equal(new Vector3(2, 1, 1), Fit(1440, 1280));
        Assert.Equal(new Vector3(1, 1.25f, 1), Fit(720, 1600));
    }

    [Fact]
    public void DateSettingChangesOneAxisOfPositionAngleScaleVelocityOrAlpha()
    {
        GameObject obj = new GameObject("Target");
        Transform parent = new GameObject("Parent").transform;
        parent.position = new Vector3(1, 2, 3);
        obj.transform.SetParent(parent);
        // The parent sits at (1, 2, 3), so world x 5 becomes local x 4, local y goes from -2 to 0,
        // and with local z 7 the world position is (5, 2, 10).
        obj.transform.SetPositionX(5);
        obj.transform.SetLocalPositionZ(7);
        obj.transform.AddLocalPositionY(2);
        Assert.Equal(new Vector3(4, 0, 7), obj.transform.localPosition);
        Assert.Equal(new Vector3(5, 2, 10), obj.transform.position);
        // The parent is not rotated, so local and world angles agree, and both single-axis sets
        // show in eulerAngles.
        obj.transform.SetLocalEulerAnglesY(30);
        obj.transform.SetEulerAnglesZ(45);
        Assert.Equal(new Vector3(0, 30, 45), obj.transform.eulerAngles);
        obj.transform.SetLocalScaleY(2);
        Assert.Equal(new Vector3(1, 2, 1), obj.transform.localScale);

        Rigidbody body = obj.AddComponent<Rigidbody>();
        body.velocity = new Vector3(1, 2, 3);
        // The velocity (1, 2, 3) becomes (1, 5, 3) after setting y, then (1, 5, 4) after adding 1
        // to z.
        body.SetVelocityY(5);
        body.AddVelocityZ(1);
        Assert.Equal(new Vector3(1, 5, 4), body.velocity);

        Color color = new Color(1, .5f, .25f, 1);
        Text text = obj.AddComponent<Text>();
        Image image = obj.AddComponent<Image>();
        Material material = new Material();
        text.color = image.color = material.color = color;
        // Each setter changes only alpha, keeping red, green and blue.
        text.SetTextA(.5f);
        image.SetImageA(.25f);
        material.SetColorA(0);
        Assert.Equal(new Color(1, .5f, .25f, .5f), text.color);
        Assert.Equal(new Color(1, .5f, .25f, .25f), image.color);
        Assert.Equal(new Color(1, .5f, .25f, 0), material.color);
        Object.Destroy(obj);
    }

    [Fact]
    public void MyFunctionGivesAnglesDistanceDelaysSecondsAndTimings()
    {
        // The expected angles match atan2(y, x) in degrees, with z having no effect: (0, -1) gives
        // -90, or 270 in the 0 to 360 form, and (-1, 1) gives 135 in both.
        Assert.Equal(-90, MyFunction.Angle180(new Vector3(0, -1, 5)), 3);
        Assert.Equal(270, MyFunction.Angle360(new Vector3(0, -1, 5)), 3);
        Assert.Equal(135, MyFunction.Angle180(new Vector3(-1, 1, 0)), 3);
        Assert.Equal(135, MyFunction.Angle360(new Vector3(-1, 1, 0)), 3);
        // Only x and y count here: the gaps of 3 and 4 give 5, and the z gap of 11 is ignored.
        Assert.Equal(5, MyFunction.Distance(new Vector3(0, 0, 9), new Vector3(3, 4, -2)), 3);

        // The Unix epoch in local time plus 100 seconds converts to 100, so the result counts
        // seconds since the epoch.
        System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).ToLocalTime();
        Assert.Equal(100, MyFunction.ConvertDateTimeInt(epoch.AddSeconds(100)));

        bool done = false;
        GameObject obj = new GameObject("Delay");
        // Any component can host the coroutine; the action must not have run at 0.4 s and must
        // have run by 0.6 s.
        obj.AddComponent<Text>().StartCoroutine(MyFunction.DelayDo(() => done = true, .5f));
        Program.Wait(.4f);
        Assert.False(done);
        Program.Wait(.2f);
        Assert.True(done);
        Object.Destroy(obj);

        bool ran = false;
        MyFunction.PrintActionTime(() => ran = true);
        Assert.True(ran);
    }
}
