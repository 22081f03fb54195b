/*
 * Plays the title scene and the example scene, checking the title ball animation and colours, the
 * keys that leave the title, and the dropdown and phone-number samples.
 */
using System;
using UnityEngine;
using Xunit;

public class TitleAndSampleTests
{
    [Fact]
    public void TitleBallsFollowTheirCyclesAndKeysLeaveTheTitle()
    {
        Play.Run("load SampleScene", "wait 0.98");

        Color colour = Play.Object("TitleBall").GetComponent<Renderer>().material.color;
        Play.Near(0.5f, colour.r);
        Play.Near(0.5f, colour.b);
        Color faded = Play.Object("TransparentTitleBall").GetComponent<Renderer>().material.color;
        Play.Near(0.5f, faded.a);
        Assert.Equal(1f, faded.r);
        TitleBallAnim anim = Play.Object("TitleBall").GetComponent<TitleBallAnim>();
        // The expected position is rebuilt from the clock one frame back: PingPong over duration2
        // gives a fraction from 0 to 1, which Lerp places between the two end positions.
        float along = Mathf.PingPong((Time.time - Time.deltaTime) / anim.duration2, 1);
        Play.Near(Vector3.Lerp(anim.positionOne, anim.positionTwo, along), anim.transform.position, 1e-4f);

        // Space leaves the title for a scene that holds an EventManager.
        Play.Run("key Space");
        Assert.NotNull(Play.Manager);

        // The handler on Application.quitting records whether Escape quit, and it is removed again
        // so it does not stay attached for later tests.
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Play.Run("load SampleScene", "key Escape");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void DropdownSampleAsksForAChoiceThenShowsBothValues()
    {
        Play.Run("load Examples", "click OnButtonClick");
        Assert.Equal("Error: Please make a selection", Play.Text("SelectionText"));

        // Both dropdowns must be picked; their indices 1 and 2 appear in the text joined by " - ".
        Play.Run("pick DropdownWithoutPlaceholder 1", "pick DropdownWithPlaceholder 2", "click OnButtonClick");
        Assert.Equal("Selected values:\n1 - 2", Play.Text("SelectionText"));
    }

    [Fact]
    public void PhoneFieldFormatsDigitsAndTurnsDownALetter()
    {
        // Ten digits come back as "(555) 123-4567"; in "5a5" the letter is dropped and the two 5s
        // are formatted as "(55".
        Play.Run("load Examples", "type Phone 5551234567");
        Assert.Equal("(555) 123-4567", Play.Text("Phone"));

        Play.Run("type Phone 5a5");
        Assert.Equal("(55", Play.Text("Phone"));
    }
}
