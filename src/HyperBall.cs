/*
 * Moves one ball through a 4D box whose walls sit at plus and minus bound on every axis.
 * StartMovement picks a random direction and sets start. From then on, each Update integrates jerk
 * into acceleration, acceleration into velocity and velocity into position, copies the result into
 * fourDPosition and tests all four axes against the walls. A wall hit goes to BounceReflect, which
 * turns the motion to the reflected direction. pause and unpause swap the twelve motion values
 * through tmpHolders, and CollideWithOtherBall compares fourDPosition between two balls.
 */
using System;
using UnityEngine;

public class HyperBall : MonoBehaviour
{
    /// <summary>
    /// Fourth coordinate of the ball, held here because the transform only has three.
    /// </summary>
    public float wTransform;
    /// <summary>
    /// Saved motion state: slots 0-3 hold velocity, 4-7 acceleration and 8-11 jerk, each in x, y,
    /// z, w order.
    /// </summary>
    public float[] tmpHolders = new float[12];
    public float xVel;
    public float yVel;
    public float zVel;
    public float wVel;
    public float xAccel;
    public float yAccel;
    public float zAccel;
    public float wAccel;
    public float xJerk;
    public float yJerk;
    public float zJerk;
    public float wJerk;
    public bool start;
    public float radius;
    /// <summary>
    /// Half-width of the box; a wall is reached when the centre plus or minus radius meets plus or
    /// minus bound.
    /// </summary>
    public float bound;
    public FourDVector fourDPosition = new FourDVector(0f, 0f, 0f, 0f);

    private void Update()
    {
        // Acceleration and jerk keep their size but take the sign of velocity, so they always push
        // along the motion: xVel -2 with xAccel 3 gives xAccel -3. A zero velocity leaves that
        // axis alone.
        if (xVel != 0f)
        {
            xAccel = Mathf.Abs(xAccel) * Mathf.Sign(xVel);
            xJerk = Mathf.Abs(xJerk) * Mathf.Sign(xVel);
        }
        if (yVel != 0f)
        {
            yAccel = Mathf.Abs(yAccel) * Mathf.Sign(yVel);
            yJerk = Mathf.Abs(yJerk) * Mathf.Sign(yVel);
        }
        if (zVel != 0f)
        {
            zAccel = Mathf.Abs(zAccel) * Mathf.Sign(zVel);
            zJerk = Mathf.Abs(zJerk) * Mathf.Sign(zVel);
        }
        if (wVel != 0f)
        {
            wAccel = Mathf.Abs(wAccel) * Mathf.Sign(wVel);
            wJerk = Mathf.Abs(wJerk) * Mathf.Sign(wVel);
        }

        if (start)
        {
            // Update velocity and acceleration based on jerk
            xAccel += xJerk * Time.deltaTime;
            yAccel += yJerk * Time.deltaTime;
            zAccel += zJerk * Time.deltaTime;
            wAccel += wJerk * Time.deltaTime;

            // Velocity uses the acceleration that the jerk has just updated. With deltaTime 0.02,
            // xJerk 1, xAccel 0 and xVel 1, xAccel becomes 0.02 and xVel becomes 1.0004.
            xVel += xAccel * Time.deltaTime;
            yVel += yAccel * Time.deltaTime;
            zVel += zAccel * Time.deltaTime;
            wVel += wAccel * Time.deltaTime;

            // Update position in 3D
            transform.position += new Vector3(xVel, yVel, zVel) * Time.deltaTime;

            // Update W position
            wTransform += wVel * Time.deltaTime;

            // Update 4D position
            fourDPosition.x = transform.position.x;
            fourDPosition.y = transform.position.y;
            fourDPosition.z = transform.position.z;
            fourDPosition.w = wTransform;

            // Check for collision with the boundary and bounce if necessary
            CheckBoundaryCollision(xVel, fourDPosition.x, radius, 'x');
            CheckBoundaryCollision(yVel, fourDPosition.y, radius, 'y');
            CheckBoundaryCollision(zVel, fourDPosition.z, radius, 'z');
            CheckBoundaryCollision(wVel, fourDPosition.w, radius, 'w');
        }
    }

    /// <summary>
    /// The contact point equals the centre except on the tested axis, where it lies one radius
    /// beyond the centre toward the wall, so BounceReflect gets a normal pointing away from that
    /// wall. Each test requires velocity heading toward its wall, so a ball already moving back is
    /// not bounced a second time while it still overlaps.
    /// </summary>
    private void CheckBoundaryCollision(float velocity, float position, float rad, char axis)
    {
        FourDVector collisionPoint = new FourDVector(fourDPosition.x, fourDPosition.y, fourDPosition.z, fourDPosition.w);

        // Check collision with positive boundary
        if (velocity > 0f && position + rad >= bound)
        {
            if (axis == 'x') collisionPoint.x = position + rad;
            if (axis == 'y') collisionPoint.y = position + rad;
            if (axis == 'z') collisionPoint.z = position + rad;
            if (axis == 'w') collisionPoint.w = position + rad;

            BounceReflect(collisionPoint);
        }
        // Check collision with negative boundary
        if (velocity < 0f && position - rad <= -bound)
        {
            if (axis == 'x') collisionPoint.x = position - rad;
            if (axis == 'y') collisionPoint.y = position - rad;
            if (axis == 'z') collisionPoint.z = position - rad;
            if (axis == 'w') collisionPoint.w = position - rad;
            BounceReflect(collisionPoint);
        }
    }

    /// <summary>
    /// Velocity is mirrored across the axis normal, which flips one component: (3, 1, 0, 0) at the
    /// +x wall has normal (-1, 0, 0, 0) and dot product -3, giving (-3, 1, 0, 0). Acceleration and
    /// jerk keep their own magnitudes but are turned along the new velocity direction.
    /// </summary>
    public void BounceReflect(FourDVector collisionPoint)
    {
        float speed = getMag(xVel, yVel, zVel, wVel);
        float accel = getMag(xAccel, yAccel, zAccel, wAccel);
        float jerk = getMag(xJerk, yJerk, zJerk, wJerk);

        FourDVector normal = new FourDVector(
            fourDPosition.x - collisionPoint.x,
            fourDPosition.y - collisionPoint.y,
            fourDPosition.z - collisionPoint.z,
            fourDPosition.w - collisionPoint.w
        );

        normal.Normalize();

        FourDVector velocityVector = new FourDVector(xVel, yVel, zVel, wVel);
        float dotProduct = velocityVector.dot(normal);

        FourDVector reflectedVelocity = new FourDVector(
            velocityVector.x - 2 * dotProduct * normal.x,
            velocityVector.y - 2 * dotProduct * normal.y,
            velocityVector.z - 2 * dotProduct * normal.z,
            velocityVector.w - 2 * dotProduct * normal.w
        );

        reflectedVelocity.Normalize();

        xVel = reflectedVelocity.x * speed;
        yVel = reflectedVelocity.y * speed;
        zVel = reflectedVelocity.z * speed;
        wVel = reflectedVelocity.w * speed;

        xAccel = reflectedVelocity.x * accel;
        yAccel = reflectedVelocity.y * accel;
        zAccel = reflectedVelocity.z * accel;
        wAccel = reflectedVelocity.w * accel;

        xJerk = reflectedVelocity.x * jerk;
        yJerk = reflectedVelocity.y * jerk;
        zJerk = reflectedVelocity.z * jerk;
        wJerk = reflectedVelocity.w * jerk;
    }


    /// <summary>
    /// start stays true, so Update keeps running but moves nothing until unpause restores these
    /// values.
    /// </summary>
    public void pause()
    {
        tmpHolders[0] = xVel;
        tmpHolders[1] = yVel;
        tmpHolders[2] = zVel;
        tmpHolders[3] = wVel;
        tmpHolders[4] = xAccel;
        tmpHolders[5] = yAccel;
        tmpHolders[6] = zAccel;
        tmpHolders[7] = wAccel;
        tmpHolders[8] = xJerk;
        tmpHolders[9] = yJerk;
        tmpHolders[10] = zJerk;
        tmpHolders[11] = wJerk;

        xVel = yVel = zVel = wVel = 0f;
        xAccel = yAccel = zAccel = wAccel = 0f;
        xJerk = yJerk = zJerk = wJerk = 0f;
    }

    public void unpause()
    {
        xVel = tmpHolders[0];
        yVel = tmpHolders[1];
        zVel = tmpHolders[2];
        wVel = tmpHolders[3];
        xAccel = tmpHolders[4];
        yAccel = tmpHolders[5];
        zAccel = tmpHolders[6];
        wAccel = tmpHolders[7];
        xJerk = tmpHolders[8];
        yJerk = tmpHolders[9];
        zJerk = tmpHolders[10];
        wJerk = tmpHolders[11];
    }

    private float getMag(float x, float y, float z, float w)
    {
        return Mathf.Sqrt(x * x + y * y + z * z + w * w);
    }

    /// <summary>
    /// Exact contact counts as a hit: radii 0.5 and 0.5 at a 4D distance of 1 return true.
    /// </summary>
    public bool CollideWithOtherBall(HyperBall other)
    {
        FourDVector distanceToOtherBall = new FourDVector(
            fourDPosition.x - other.fourDPosition.x,
            fourDPosition.y - other.fourDPosition.y,
            fourDPosition.z - other.fourDPosition.z,
            fourDPosition.w - other.fourDPosition.w
        );

        return distanceToOtherBall.getMagnitude() <= radius + other.radius;
    }

    /// <summary>
    /// Velocity, acceleration and jerk share one random unit direction. For example, speed 2 along
    /// (0.5, 0.5, 0.5, 0.5) gives every velocity component 1.
    /// </summary>
    public void StartMovement(float speed, float accel, float jerk)
    {
        start = true;
        FourDVector direction = new FourDVector();
        xVel = speed * direction.x;
        yVel = speed * direction.y;
        zVel = speed * direction.z;
        wVel = speed * direction.w;
        xAccel = accel * direction.x;
        yAccel = accel * direction.y;
        zAccel = accel * direction.z;
        wAccel = accel * direction.w;
        xJerk = jerk * direction.x;
        yJerk = jerk * direction.y;
        zJerk = jerk * direction.z;
        wJerk = jerk * direction.w;
    }
}
