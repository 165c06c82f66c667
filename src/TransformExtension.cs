/*
 * Extension methods that replace a Transform's world position, local position or local scale,
 * either whole or one axis at a time, and that shift a single local-position axis by an offset.
 * Every method fills the one static scratch vector temp and then assigns it to the Transform
 * property. The per-axis methods read the two untouched axes back from the current value first.
 */
using UnityEngine;

public static class TransformExtension
{
    /// <summary>
    /// Scratch vector shared by every method. Vector3 is a struct, so assigning it to a Transform
    /// property copies it, and overwriting temp on the next call leaves transforms set earlier
    /// unchanged.
    /// </summary>
    static Vector3 temp = Vector3.zero;

    /// <summary>
    /// Omitted coordinates default to 0, so SetPosition(5) moves the object to world (5, 0, 0)
    /// rather than keeping its current y and z.
    /// </summary>
    public static void SetPosition(this Transform in_transform, float in_x = 0, float in_y = 0, float in_z = 0)
    {
        temp.Set(in_x, in_y, in_z);
        in_transform.position = temp;
    }

    public static void SetPositionX(this Transform in_transform, float in_x)
    {
        // The other two axes are copied from the current world position, e.g. position (1, 2, 3)
        // with SetPositionX(7) becomes (7, 2, 3).
        temp.Set(in_x, in_transform.position.y, in_transform.position.z);
        in_transform.position = temp;
    }

    public static void SetPositionY(this Transform in_transform, float in_y)
    {
        temp.Set(in_transform.position.x, in_y, in_transform.position.z);
        in_transform.position = temp;
    }

    public static void SetPositionZ(this Transform in_transform, float in_z)
    {
        temp.Set(in_transform.position.x, in_transform.position.y, in_z);
        in_transform.position = temp;
    }

    /// <summary>
    /// Same as SetPosition but relative to the parent, with the same zero defaults for omitted
    /// axes.
    /// </summary>
    public static void SetLocalPosition(this Transform in_transform, float in_x = 0, float in_y = 0, float in_z = 0)
    {
        temp.Set(in_x, in_y, in_z);
        in_transform.localPosition = temp;
    }

    public static void SetLocalPositionX(this Transform in_transform, float in_x)
    {
        temp.Set(in_x, in_transform.localPosition.y, in_transform.localPosition.z);
        in_transform.localPosition = temp;
    }

    public static void SetLocalPositionY(this Transform in_transform, float in_y)
    {
        temp.Set(in_transform.localPosition.x, in_y, in_transform.localPosition.z);
        in_transform.localPosition = temp;
    }

    public static void SetLocalPositionZ(this Transform in_transform, float in_z)
    {
        temp.Set(in_transform.localPosition.x, in_transform.localPosition.y, in_z);
        in_transform.localPosition = temp;
    }

    public static void AddLocalPositionX(this Transform in_transform, float in_x)
    {
        // The offset is added to the current local value: localPosition (1, 2, 3) with
        // AddLocalPositionX(0.5f) becomes (1.5, 2, 3).
        temp.Set(in_transform.localPosition.x + in_x, in_transform.localPosition.y, in_transform.localPosition.z);
        in_transform.localPosition = temp;
    }

    public static void AddLocalPositionY(this Transform in_transform, float in_y)
    {
        temp.Set(in_transform.localPosition.x, in_transform.localPosition.y + in_y, in_transform.localPosition.z);
        in_transform.localPosition = temp;
    }

    public static void AddLocalPositionZ(this Transform in_transform, float in_z)
    {
        temp.Set(in_transform.localPosition.x, in_transform.localPosition.y, in_transform.localPosition.z + in_z);
        in_transform.localPosition = temp;
    }

    /// <summary>
    /// Because every axis defaults to 0, calling SetLocalScale() with no arguments collapses the
    /// object to zero scale, not unit scale.
    /// </summary>
    public static void SetLocalScale(this Transform in_transform, float in_x = 0, float in_y = 0, float in_z = 0)
    {
        temp.Set(in_x, in_y, in_z);
        in_transform.localScale = temp;
    }

    public static void SetLocalScaleX(this Transform in_transform, float in_x)
    {
        temp.Set(in_x, in_transform.localScale.y, in_transform.localScale.z);
        in_transform.localScale = temp;
    }

    public static void SetLocalScaleY(this Transform in_transform, float in_y)
    {
        temp.Set(in_transform.localScale.x, in_y, in_transform.localScale.z);
        in_transform.localScale = temp;
    }

    public static void SetLocalScaleZ(this Transform in_transform, float in_z)
    {
        temp.Set(in_transform.localScale.x, in_transform.localScale.y, in_z);
        in_transform.localScale = temp;
    }
}
