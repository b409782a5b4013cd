using Play;
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on, related cases grouped.</summary>
public class RuleTests
{
    [Fact]
    public void BlockedMovesPlayTheErrorSoundAndSwitchedDirectionsSwapTheKeys()
    {
        var game = new Session();
        game.Play(1);
        var path = Session.Path();
        // From the start tile only the step onto the grid works.
        foreach (var key in new[] { "W", "A", "S" }) Assert.Contains("sound: ErrorSound", game.Run("key " + key, "wait 1.1"));
        Assert.Equal(Session.StartAt, Session.PlayerAt);
        // In sun mode no key moves the player.
        game.Run("click SunButton");
        foreach (var key in new[] { "W", "A", "S", "D" }) Assert.Contains("sound: ErrorSound", game.Run("key " + key, "wait 1.1"));
        Assert.Equal(Session.StartAt, Session.PlayerAt);
        game.Run("wait 2");
        // Switched directions swap the keys, at the start tile too.
        GameManager.switchedDirections = true;
        foreach (var key in new[] { "D", "S", "W" }) Assert.Contains("sound: ErrorSound", game.Run("key " + key, "wait 1.1"));
        Assert.Equal(Session.StartAt, Session.PlayerAt);
        game.Run("key A", "wait 1.1");
        Assert.Equal(path[1] + new Vector3(0, 0.5f, 0), Session.PlayerAt);
        game.Run("key W", "wait 1.1");
        Assert.Equal(path[1].z - 1, Session.PlayerAt.z);
    }

    [Fact]
    public void LockedLevelCannotBeChosenAndAnEmptyDropdownShowsTheError()
    {
        var game = new Session();
        Assert.Contains("Level2 can't be clicked", game.Run("click Level2"));
        Assert.Equal("menu", Engine.SceneName);
        game.Run("load dropdown", "click Button");
        Assert.Equal("Error: Please make a selection", Session.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text);
    }
}
