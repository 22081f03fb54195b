/*
 * Mutable 4D vector used by HyperBall for positions, normals and directions. The no-argument
 * constructor yields a random unit direction, not zero.
 */
using System;
using UnityEngine;

public class FourDVector
{
    public float x;
    public float y;
    public float z;
    public float w;

    public FourDVector()
    {
        getRandomUnitVector();
    }

    public FourDVector(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public float getMagnitude()
    {
        return Mathf.Sqrt(x * x + y * y + z * z + w * w);
    }

    public float dot(FourDVector other)
    {
        return (x * other.x) + (y * other.y) + (z * other.z) + (w * other.w);
    }

    /// <summary>
    /// A zero vector is left unchanged instead of dividing by zero.
    /// </summary>
    public void Normalize()
    {
        float magnitude = getMagnitude();
        if (magnitude > 0)
        {
            x /= magnitude;
            y /= magnitude;
            z /= magnitude;
            w /= magnitude;
        }
    }

    public void getRandomUnitVector()
    {
        // Each component is drawn between -1 and 1, then Normalize scales the vector to length 1.
        x = (UnityEngine.Random.value - 0.5f) * 2;
        y = (UnityEngine.Random.value - 0.5f) * 2;
        z = (UnityEngine.Random.value - 0.5f) * 2;
        w = (UnityEngine.Random.value - 0.5f) * 2;
        Normalize();
    }
    public void scaleVector(float scalar)
    {
        x = (scalar) * x;
        y = (scalar) * y;
        z = (scalar) * z;
        w = (scalar) * w;
    }
}
