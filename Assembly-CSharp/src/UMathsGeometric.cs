using UnityEngine;

public class UMathsGeometric
{
    /// <summary>
    /// Tìm điểm quay từ 1 góc, với tâm là (0,0,0)
    /// </summary>
    public static Vector3 FindPoint(Vector3 origin, Vector3 angle)
    {
        // Rotates the point about the world origin by Euler angles in degrees.
        var rotation = Quaternion.Euler(angle);

        return rotation * origin;
    }
    /// <summary>
    /// Tìm điểm quay từ 1 góc, với tâm là () truyên vào axis tương ứng với x,y,z và khoảng cách ()
    /// </summary>
    public static Vector3 FindPoint(Vector3 point, Vector3 axis, float angle)
    {
        // The axis vector scaled by angle becomes Euler angles. For example, (0,1,0) with 90
        // rotates 90° about Y.
        var rotation = Quaternion.Euler(axis * angle);

        return rotation * point;
    }
}
