/*
 * Drives the settings fields and buttons of the Main scene and checks what the EventManager
 * stores, what the fields and error panel show and which scene objects are active. Rejected input
 * leaves the previous value in place and, for the radius, raises the error panel until Space
 * dismisses it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void FieldsTakeValidValuesKeepOldOnesAndReportText()
    {
        Play.Run("load Main", "type BallCount 5");
        Assert.Equal(5, Play.Manager.ballCount);

        // 600 is refused: the count stays 5 and the field text is put back to match it.
        Play.Run("type BallCount 600");
        Assert.Equal(5, Play.Manager.ballCount);
        Assert.Equal("5", Play.Text("BallCount"));

        Play.Run("type Radius abc");
        Assert.True(Play.Object("ErrorImage").activeSelf);
        Assert.Equal("Enter positive numerical value for radius", Play.Text("ErrorText"));
        Assert.Equal("0.25", Play.Text("Radius"));

        Play.Run("key Space");
        Assert.False(Play.Object("ErrorImage").activeSelf);
    }

    [Fact]
    public void SideLengthScalesTheTesseractMovesTheCameraAndPicksTheComparison()
    {
        // The half second lets the camera reach its position for a side length of 100.
        Play.Run("load Main", "type SideLength 100", "wait 0.5");

        Play.Near(new Vector3(100, 100, 100), Play.Object("Tesseract").transform.localScale);
        Play.Near(new Vector3(-130, 10, -121), Play.Camera.position);
        Assert.True(Play.Object("LargeComparison").activeSelf);
        Assert.False(Play.Object("MediumComparison").activeSelf);
    }

    [Fact]
    public void DefaultRestoresEveryField()
    {
        Play.Run("load Main", "type SideLength 20", "type BallCount 7", "type Radius 1", "type Speed 2",
            "type Acceleration 3", "type Jerk 4", "click Default");

        // In the manager's inputs order these are the defaults for every field typed above; the
        // radius entry is the same 0.25 that a bad radius falls back to.
        Assert.Equal(new[] { "10", "20", "0.25", "1", "0.05", "0" }, Play.Manager.inputs.Select(i => i.text));
    }

    [Fact]
    public void StartCheckRejectsBallsThatDoNotFitAndOtherwiseShowsInstructions()
    {
        Play.Run("load Main", "type Radius 2", "click CheckForStart");
        Assert.StartsWith("Adjust settings", Play.Text("ErrorText"));
        Assert.False(Play.Object("Instructions").activeSelf);

        // Space clears the error from the failed check before the retry with a radius that fits.
        Play.Run("key Space", "type Radius 0.25", "click CheckForStart");
        Assert.True(Play.Object("Instructions").activeSelf);
    }

    [Fact]
    public void EscapeRestartsARunningMainAndLeavesTheSettingsForTheTitle()
    {
        Play.Run("load Main", "click Begin", "key Escape");
        Assert.False(Play.Manager.started);
        Assert.DoesNotContain(UnityEngine.SceneManagement.SceneManager.sceneObjects, o => o.name == "HyperBall(Clone)");

        // With Main stopped, a second Escape leaves for the title, whose TransitionScreen object
        // must then exist.
        Play.Run("key Escape");
        Assert.NotNull(Play.Object("TransitionScreen"));
    }
}
