/*
 * Drives the main scene's camera through key presses and typed fields, then checks the camera
 * transform, the position and rotation read-outs, the slice position and the balls' swapped
 * coordinates. Each test starts from Play.Begin, so the camera has settled before the first
 * command.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests
{
    [Fact]
    public void KeysMoveAndTurnTheCameraByOneStepAndPresetsTakeItToTheirViews()
    {
        Play.Begin(1);

        // The expected positions make each press one unit: UpArrow lifts y from 0 to 1, then W
        // takes x from 20 to 19, and the XPos read-out shows that with one decimal.
        Play.Run("key UpArrow");
        Play.Near(new Vector3(20, 1, 0), Play.Camera.position);
        Play.Run("key W");
        Play.Near(new Vector3(19, 1, 0), Play.Camera.position);
        Assert.Equal("19.0", Play.Text("XPos"));

        // T changes the pitch by 7.5 degrees from 0, and Unity's eulerAngles reports the resulting
        // -7.5 wrapped into 0 to 360 as 352.5.
        Play.Run("key T");
        Play.Near(352.5f, Play.Camera.eulerAngles.x);
        Assert.Equal("352.5", Play.Text("XRot"));

        // The preset moves the camera over time, so 1.5 seconds pass before its position and
        // angles are read.
        Play.Run("key Alpha2", "wait 1.5");
        Play.Near(new Vector3(11, 8, -11), Play.Camera.position);
        Play.Near(new Vector3(22.5f, 315, 0), Play.Camera.eulerAngles);
        Assert.Equal("315.0", Play.Text("YRot"));
    }

    [Fact]
    public void FieldsMoveTurnAndSliceTheViewAndSwapAnAxisWithW()
    {
        Play.Begin(3);

        Play.Run("type XPos 30");
        Assert.Equal(30f, Play.Camera.position.x);
        Play.Run("type XPos 5", "wait 0.02");
        Assert.Equal("30.0", Play.Text("XPos"));

        Play.Run("type WPos 3");
        Assert.Equal(3f, Play.Manager.wAxisLoc);
        Play.Run("type XRot 15");
        Play.Near(15f, Play.Camera.eulerAngles.x);
        Play.Run("type YRot 270");
        Play.Near(270f, Play.Camera.eulerAngles.y);

        HyperBall[] balls = Play.Balls;
        float[] xs = balls.Select(b => b.transform.position.x).ToArray();
        float[] ws = balls.Select(b => b.wTransform).ToArray();
        float[] wVels = balls.Select(b => b.wVel).ToArray();
        // Snapshots come first because the swap exchanges each ball's x position with its w
        // coordinate and hands its w velocity to xVel.
        Play.Run("type WRot x");
        for (int i = 0; i < balls.Length; i++)
        {
            Assert.Equal(xs[i], balls[i].wTransform);
            Assert.Equal(ws[i], balls[i].transform.position.x);
            Assert.Equal(wVels[i], balls[i].xVel);
        }

        float[] yVels = balls.Select(b => b.yVel).ToArray();
        // wVels is read again because the first copy was taken before the x swap.
        wVels = balls.Select(b => b.wVel).ToArray();
        // Pause zeroes velocities, as SimulationTests checks for xVel, so this checks that a y
        // swap made while paused shows up in the velocities UnPause brings back.
        Play.Run("click Pause", "type WRot y", "click UnPause");
        for (int i = 0; i < balls.Length; i++)
            Assert.Equal((wVels[i], yVels[i]), (balls[i].yVel, balls[i].wVel));
    }
}
