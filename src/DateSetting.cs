/*
 * Extension methods that change one component of a Transform's position, rotation or scale, of a
 * Rigidbody's velocity, or the alpha of a UI Text, UI Image or Material color. Each method reads
 * the current Vector3 or Color and builds a new one that keeps the other components. It then
 * writes that value back in one assignment, because these Unity properties return struct copies
 * and changing a field of the returned copy would not change the object. NPC and Player use them
 * for one-axis changes, such as turning a model around Y or moving a name label.
 */
using UnityEngine;

public static class DateSetting
{

    /// <summary>
    /// set target's localPosition_Y +
    /// </summary>
    public static void AddLocalPositionY(this Transform transform, float y)
    {
        // Adds rather than sets: the new local Y is the current local Y plus y, so a call with 0.5
        // on an object at local Y 1 moves it to 1.5, with X and Z kept.
        Vector3 Pos = new Vector3(transform.localPosition.x, transform.localPosition.y + y, transform.localPosition.z);
        transform.localPosition = Pos;
    }

    /// <summary>
    /// set target's localPosition_X
    /// </summary>
    public static void SetLocalPositionX(this Transform transform, float x)
    {
        // Works in the parent's space, so the world position it produces depends on how the parent
        // is placed, rotated and scaled.
        Vector3 Pos = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        transform.localPosition = Pos;
    }

    /// <summary>
    /// set target's localPosition_Y
    /// </summary>
    public static void SetLocalPositionY(this Transform transform, float y)
    {
        Vector3 Pos = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
        transform.localPosition = Pos;
    }


    /// <summary>
    /// set target's localPosition_Z
    /// </summary>
    public static void SetLocalPositionZ(this Transform transform, float z)
    {
        Vector3 Pos = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
        transform.localPosition = Pos;
    }

    /// <summary>
    /// set target's position_X
    /// </summary>
    public static void SetPositionX(this Transform transform, float x)
    {
        // This is the world-space variant: X is fixed in world coordinates, and the resulting
        // localPosition depends on the parent's transform.
        Vector3 Pos = new Vector3(x, transform.position.y, transform.position.z);
        transform.position = Pos;
    }

    /// <summary>
    /// set target's position_Y
    /// </summary>
    public static void SetPositionY(this Transform transform, float y)
    {
        Vector3 Pos = new Vector3(transform.position.x, y, transform.position.z);
        transform.position = Pos;
    }

    /// <summary>
    /// set target's position_Z
    /// </summary>
    public static void SetPositionZ(this Transform transform, float z)
    {
        Vector3 Pos = new Vector3(transform.position.x, transform.position.y, z);
        transform.position = Pos;
    }

    /// <summary>
    /// set target's localEulerAngles_x
    /// </summary>
    public static void SetLocalEulerAnglesX(this Transform transform, float x)
    {
        // localEulerAngles is read back from the stored rotation, so the kept Y and Z may come
        // back as equivalent but different numbers, such as 350 for an earlier -10; the rotation
        // itself stays the same.
        Vector3 pos = new Vector3(x, transform.localEulerAngles.y, transform.localEulerAngles.z);
        transform.localEulerAngles = pos;
    }

    /// <summary>
    /// set target's localEulerAngles_Y
    /// </summary>
    public static void SetLocalEulerAnglesY(this Transform transform, float y)
    {
        Vector3 pos = new Vector3(transform.localEulerAngles.x, y, transform.localEulerAngles.z);
        transform.localEulerAngles = pos;
    }

    /// <summary>
    /// set target's localEulerAngles_Z
    /// </summary>
    public static void SetLocalEulerAnglesZ(this Transform transform, float z)
    {
        Vector3 pos = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
        transform.localEulerAngles = pos;
    }





    /// <summary>
    /// set target's eulerAngles_x
    /// </summary>
    public static void SetEulerAnglesX(this Transform transform, float x)
    {
        // Works against the world rotation, so under a rotated parent all three local angles may
        // change, not just one.
        Vector3 pos = new Vector3(x, transform.eulerAngles.y, transform.eulerAngles.z);
        transform.eulerAngles = pos;
    }

    /// <summary>
    /// set target's eulerAngles_Y
    /// </summary>
    public static void SetEulerAnglesY(this Transform transform, float y)
    {
        Vector3 pos = new Vector3(transform.eulerAngles.x, y, transform.eulerAngles.z);
        transform.eulerAngles = pos;
    }

    /// <summary>
    /// set target's eulerAngles_Z
    /// </summary>
    public static void SetEulerAnglesZ(this Transform transform, float z)
    {
        Vector3 pos = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, z);
        transform.eulerAngles = pos;
    }


    /// <summary>
    /// set target's localScale_x
    /// </summary>
    public static void SetLocalScaleX(this Transform transform, float x)
    {
        // Scale is set only in local space; the world-space size also depends on every parent's
        // scale.
        Vector3 pos = new Vector3(x, transform.localScale.y, transform.localScale.z);
        transform.localScale = pos;
    }

    /// <summary>
    /// set target's localScale_Y
    /// </summary>
    public static void SetLocalScaleY(this Transform transform, float y)
    {
        Vector3 pos = new Vector3(transform.localScale.x, y, transform.localScale.z);
        transform.localScale = pos;
    }

    /// <summary>
    /// set target's localScale_Z
    /// </summary>
    public static void SetLocalScaleZ(this Transform transform, float z)
    {
        Vector3 pos = new Vector3(transform.localScale.x, transform.localScale.y, z);
        transform.localScale = pos;
    }


    /// <summary>
    /// set target's velocity_X
    /// </summary>
    public static void SetVelocityX(this Rigidbody rigidbody, float x)
    {
        // Replaces one velocity axis outright and keeps the other two, so gravity and collisions
        // still act on the remaining axes; the physics step may change the value again.
        Vector3 Velocity = new Vector3(x, rigidbody.velocity.y, rigidbody.velocity.z);
        rigidbody.velocity = Velocity;
    }
    /// <summary>
    /// set target's velocity_Y
    /// </summary>
    public static void SetVelocityY(this Rigidbody rigidbody, float y)
    {
        Vector3 Velocity = new Vector3(rigidbody.velocity.x, y, rigidbody.velocity.z);
        rigidbody.velocity = Velocity;
    }
    /// <summary>
    /// set target's velocity_Z
    /// </summary>
    public static void SetVelocityZ(this Rigidbody rigidbody, float z)
    {
        Vector3 Velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, z);
        rigidbody.velocity = Velocity;
    }

    /// <summary>
    /// Add additional velocity to velocity_X
    /// </summary>
    public static void AddVelocityX(this Rigidbody rigidbody, float x)
    {
        // Adds to one axis of the current velocity; for example, a velocity of (2, 0, 0) with x =
        // 1 becomes (3, 0, 0).
        Vector3 Velocity = new Vector3(rigidbody.velocity.x + x, rigidbody.velocity.y, rigidbody.velocity.z);
        rigidbody.velocity = Velocity;
    }
    /// <summary>
    /// Add additional velocity to velocity_Y
    /// </summary>
    public static void AddVelocityY(this Rigidbody rigidbody, float y)
    {
        Vector3 Velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y + y, rigidbody.velocity.z);
        rigidbody.velocity = Velocity;
    }
    /// <summary>
    /// Add additional velocity to velocity_Z
    /// </summary>
    public static void AddVelocityZ(this Rigidbody rigidbody, float z)
    {
        Vector3 Velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, rigidbody.velocity.z + z);
        rigidbody.velocity = Velocity;
    }


    /// <summary>
    /// 設置 UI文字透明度
    /// </summary>
    public static void SetTextA(this UnityEngine.UI.Text text, float a)
    {
        // Alpha uses Unity's 0 to 1 color range; red, green and blue are copied from the current
        // color so only the opacity changes.
        Color Alpha = new Color(text.color.r, text.color.g, text.color.b, a);
        text.color = Alpha;
    }

    /// <summary>
    /// 設置 UI圖片透明度
    /// </summary>
    public static void SetImageA(this UnityEngine.UI.Image image, float a)
    {
        // Works like SetTextA, but for a UI Image, whose color also tints its sprite.
        Color Alpha = new Color(image.color.r, image.color.g, image.color.b, a);
        image.color = Alpha;
    }

    /// <summary>
    /// 設置 材質透明度
    /// </summary>
    public static void SetColorA(this UnityEngine.Material matrial, float a)
    {
        // Material.color reads and writes the material's main color, so on a material shared by
        // several renderers the change shows on all of them.
        Color Alpha = new Color(matrial.color.r, matrial.color.g, matrial.color.b, a);
        matrial.color = Alpha;
    }






}
