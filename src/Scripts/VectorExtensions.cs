using UnityEngine;

public static class VectorExtensions
{ 
    public static Vector2 xy(this Vector3 v) { return new Vector2(v.x, v.y); }
    /// <summary>
    /// Each With method returns a new vector. The one it is called on is a struct and stays
    /// unchanged.
    /// </summary>
    public static Vector3 WithX(this Vector3 v, float x) { return new Vector3(x, v.y, v.z); }
    public static Vector3 WithY(this Vector3 v, float y) { return new Vector3(v.x, y, v.z); }
    public static Vector3 WithZ(this Vector3 v, float z) { return new Vector3(v.x, v.y, z); }
    
    public static Vector2 WithX(this Vector2 v, float x) { return new Vector2(x, v.y); }
    public static Vector2 WithY(this Vector2 v, float y) { return new Vector2(v.x, y); }
    public static Vector3 WithZ(this Vector2 v, float z) { return new Vector3(v.x, v.y, z); }

    // Returns a 3d vector with this x and z, and y set to zero
    public static Vector3 XZ(this Vector3 v)
    {
        return new Vector3(v.x, 0.0f, v.z);
    }
    // Returns a 2d vector with this x and z
    public static Vector2 XZ2(this Vector3 v) { return new Vector3(v.x, v.z); }


    // Returns a 3d vector with this x, y and z
    public static Vector3 XYZ(this Vector4 v) { return new Vector3(v.x, v.y, v.z); }
}
