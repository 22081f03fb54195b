/*
 * Checks single rules of motion on their own: a wall bounce after one frame, the contact threshold
 * between two balls and normalising a zero four-vector.
 */
using UnityEngine;
using Xunit;

public class MotionRulesTests
{
    [Fact]
    public void BallHeadingAtAWallTurnsBackOnThatAxisAndKeepsItsSpeed()
    {
        Play.Run("load Examples");
        HyperBall ball = new GameObject("Ball").AddComponent<HyperBall>();
        ball.radius = 0.5f;
        ball.bound = 5;
        ball.StartMovement(2, 0, 0);
        // Placing the centre 4.5 out along the sign of xVel leaves the ball, radius 0.5, touching
        // the wall at bound 5 and moving into it.
        ball.transform.position = new Vector3(Mathf.Sign(ball.xVel) * 4.5f, 0, 0);
        float xVel = ball.xVel, yVel = ball.yVel, zVel = ball.zVel, wVel = ball.wVel;

        Engine.PlayFrame();

        Play.Near(-xVel, ball.xVel, 1e-4f);
        Play.Near(yVel, ball.yVel, 1e-4f);
        Play.Near(zVel, ball.zVel, 1e-4f);
        Play.Near(wVel, ball.wVel, 1e-4f);
    }

    [Fact]
    public void ExactContactCountsAsACollision()
    {
        HyperBall one = new HyperBall { radius = 0.5f, fourDPosition = new FourDVector(0, 0, 0, 0) };
        HyperBall other = new HyperBall { radius = 0.5f, fourDPosition = new FourDVector(0, 0, 0, 1) };
        // Centres 1 apart equal the summed radii 0.5 plus 0.5, so touching counts; at 1.01 the
        // balls are apart.
        Assert.True(one.CollideWithOtherBall(other));

        other.fourDPosition.w = 1.01f;
        Assert.False(one.CollideWithOtherBall(other));
    }

    [Fact]
    public void ZeroVectorStaysZeroWhenNormalised()
    {
        FourDVector zero = new FourDVector(0, 0, 0, 0);
        // The zero vector has no length to divide by, and all four components must still come out
        // 0.
        zero.Normalize();
        Assert.Equal(new[] { 0f, 0f, 0f, 0f }, new[] { zero.x, zero.y, zero.z, zero.w });
    }
}
