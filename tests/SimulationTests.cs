/*
 * Plays the Main scene and checks the four-dimensional motion through the balls' transforms, their
 * wTransform and their four velocity components. Centre, Distance and Speed turn those fields into
 * a 4D centre, a Euclidean distance and a velocity magnitude, so positions and speeds can be
 * compared across all four axes. The tests cover placement on Begin, staying inside the box,
 * collisions, pausing, and the colour and slice views.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SimulationTests
{
    /// <summary>
    /// The w coordinate lives in wTransform rather than in the transform, so it is added as the
    /// fourth component.
    /// </summary>
    private static Vector4 Centre(HyperBall ball) =>
        new Vector4(ball.transform.position.x, ball.transform.position.y, ball.transform.position.z, ball.wTransform);

    private static float Distance(Vector4 a, Vector4 b) =>
        Mathf.Sqrt(Mathf.Pow(a.x - b.x, 2) + Mathf.Pow(a.y - b.y, 2) + Mathf.Pow(a.z - b.z, 2) + Mathf.Pow(a.w - b.w, 2));

    private static float Speed(HyperBall ball) => Distance(new Vector4(ball.xVel, ball.yVel, ball.zVel, ball.wVel), new Vector4(0, 0, 0, 0));

    [Fact]
    public void BeginPlacesMovingBallsApartInsideTheBoxAndTurnsTheCamera()
    {
        Play.Run("load Main", "type BallCount 5", "click Begin");

        Assert.False(Play.Object("Settings").activeSelf);
        Assert.True(Play.Object("SignButtons").activeSelf && Play.Object("BeginCollection").activeSelf);
        Vector4[] centres = Play.Balls.Select(Centre).ToArray();
        Assert.Equal(5, centres.Length);
        for (int i = 0; i < centres.Length; i++)
        {
            // 4.75 is the box half-width 5 less the default radius 0.25, so every ball starts
            // fully inside.
            Assert.All(new[] { centres[i].x, centres[i].y, centres[i].z, centres[i].w }, c => Assert.InRange(c, -4.75f, 4.75f));
            for (int j = i + 1; j < centres.Length; j++)
                Assert.True(Distance(centres[i], centres[j]) > 0.5f);
        }

        // Output captures the console text, where the show command is expected to write one line
        // per ball.
        string screen = Play.Output("wait 2", "show");

        Assert.All(Play.Balls.Select(Centre).Zip(centres), moved => Assert.NotEqual(moved.Second, moved.First));
        Play.Near(new Vector3(20, 0, 0), Play.Camera.position);
        // After two seconds the camera sits on the x axis at 20 and looks along -x towards the
        // origin.
        Play.Near(new Vector3(-1, 0, 0), Play.Camera.forward);
        Assert.Equal(5, screen.Split('\n').Count(line => line.StartsWith("HyperBall(Clone) at")));
    }

    [Fact]
    public void BallsStayInsideTheBoxAndTurnApartWhenTheyMeet()
    {
        Play.Run("load Main", "click Begin");
        for (int frame = 0; frame < 1000; frame++)
        {
            Engine.PlayFrame();
            // Every centre must stay within 5 of the origin on each of the four axes in each of
            // the 1000 frames.
            Assert.All(Play.Balls.Select(Centre), c => Assert.True(Mathf.Abs(c.x) <= 5 && Mathf.Abs(c.y) <= 5 && Mathf.Abs(c.z) <= 5 && Mathf.Abs(c.w) <= 5));
        }

        // Two balls on the x axis start 2 apart and close at 1 each. They touch at 0.5, twice the
        // 0.25 radius, after 1.5 / 2 = 0.75 s, so 1.5 s leaves time to meet and turn; acceleration
        // 0 keeps the speed from growing.
        Play.Run("load Main", "type BallCount 2", "type Acceleration 0", "click Begin");
        HyperBall[] balls = Play.Balls;
        for (int i = 0; i < 2; i++)
        {
            balls[i].transform.position = new Vector3(i == 0 ? -1 : 1, 0, 0);
            balls[i].wTransform = 0;
            balls[i].xVel = i == 0 ? 1 : -1;
            balls[i].yVel = balls[i].zVel = balls[i].wVel = 0;
        }
        Play.Run("wait 1.5");
        Assert.True(balls[0].xVel < 0 && balls[1].xVel > 0);
        Assert.True(Distance(Centre(balls[0]), Centre(balls[1])) > 0.5f);
    }

    [Fact]
    public void PauseHoldsEveryBallAndUnpauseLetsThemGoOn()
    {
        Play.Begin(5);
        // A ball may meet a wall in the frame it goes on again, which turns its velocity but keeps its speed.
        float[] speeds = Play.Balls.Select(Speed).ToArray();

        Play.Run("key P");
        Assert.True(Play.Object("PlayButton").activeSelf);
        Assert.False(Play.Object("PauseButton").activeSelf);
        Vector4[] held = Play.Balls.Select(Centre).ToArray();
        Play.Run("wait 1");
        // While paused, the centres must not change at all over a second.
        Assert.Equal(held, Play.Balls.Select(Centre).ToArray());

        Play.Run("key P");
        // Speeds must match those from before the pause to within 0.01, the Play.Near default.
        for (int i = 0; i < speeds.Length; i++)
            Play.Near(speeds[i], Speed(Play.Balls[i]));
        Assert.True(Play.Object("PauseButton").activeSelf);

        // The Pause button behaves differently from P: it zeroes xVel, and UnPause brings a
        // nonzero xVel back.
        Play.Run("click Pause");
        Assert.All(Play.Balls, b => Assert.Equal(0, b.xVel));
        Play.Run("click UnPause");
        Assert.False(Play.Object("PlayButton").activeSelf);
        Assert.All(Play.Balls, b => Assert.NotEqual(0, b.xVel));
    }

    [Fact]
    public void ViewSwitchesBetweenColourByWAndTheWSlice()
    {
        Play.Begin(2);
        Assert.True(Play.Object("eyeOn").activeSelf);
        Assert.False(Play.Object("eyeOff").activeSelf);
        Play.Run("key P");
        HyperBall[] balls = Play.Balls;
        balls[0].wTransform = 0;
        balls[1].wTransform = 4.6f;
        Play.Run("wait 0.02");
        Play.Near(0.96f, balls[1].GetComponent<Renderer>().material.color.r);

        // C switches to the slice view with the slice at w 0, so the ball at w 0 stays fully
        // opaque while the one at 4.6 becomes fully transparent.
        Play.Run("key C", "wait 0.02");
        Assert.True(Play.Object("eyeOff").activeSelf);
        Assert.False(Play.Object("eyeOn").activeSelf);
        Assert.Equal(1f, balls[0].GetComponent<Renderer>().material.color.a);
        Assert.Equal(0f, balls[1].GetComponent<Renderer>().material.color.a);

        Play.Run("click swapView");
        Assert.True(Play.Object("eyeOn").activeSelf);
        Assert.False(Play.Object("eyeOff").activeSelf);

        // Each D press moves the slice one unit along w.
        Play.Run("key D");
        Assert.Equal(1f, Play.Manager.wAxisLoc);
        // Seven more presses would reach 8, but the slice stops at 6; fourteen A presses would
        // reach -8 and stop at -6.
        Play.Run(Enumerable.Repeat("key D", 7).ToArray());
        Assert.Equal(6f, Play.Manager.wAxisLoc);
        Play.Run(Enumerable.Repeat("key A", 14).ToArray());
        Assert.Equal(-6f, Play.Manager.wAxisLoc);
    }
}
