/*
 * Each test begins on a fresh menu: xUnit builds a new GameTests for every test, and the
 * constructor redirects the console to a buffer and restarts the host. Play feeds lines to
 * Host.Step, one frame each, and returns everything printed so far. Drag turns a finger's path
 * into touch lines. The asserts read positions and active flags from Engine.objects, the scene
 * index from SceneManager, and counts of text in the printed output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes through its host, a line a frame, and reads the scene and the console.
public class GameTests
{
    readonly StringWriter console = new StringWriter();

    public GameTests()
    {
        Console.SetOut(console);
        // Host.Start does not reset AdManager.Instance, so each test clears it here.
        AdManager.Instance = null;
        Host.Start();
    }

    string Play(params string[] lines)
    {
        foreach (var line in lines)
        {
            Host.Step(line);
        }
        // The buffer is never cleared, so the result holds the whole test's output and not only
        // these lines. The once-only counts rely on this.
        return console.ToString();
    }

    /// <summary>
    /// Single throws if no object, or more than one, has the name.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.Single(o => o.name == name);

    static Vector2 At(string name) => Find(name).transform.position;

    /// <summary>
    /// Split gives one piece more than there are matches: "a|b|c" split on "|" gives three pieces,
    /// which counts as two.
    /// </summary>
    static int Count(string output, string text) => output.Split(text).Length - 1;

    // A touch from one point to another in steps that keep the finger over the piece, and its release.
    static string[] Drag(float fromX, float fromY, float toX, float toY)
    {
        // For Drag(0.25, 0.25, 0.55, 2.05), the longer axis spans 1.8, and 1.8 / 0.25 = 7.2 rounds
        // up to 8 moves, each at most 0.225 on either axis.
        var steps = (int)Math.Ceiling(Math.Max(Math.Abs(toX - fromX), Math.Abs(toY - fromY)) / 0.25f);
        // Move i lands i/steps of the way, so the last move reaches the release point, which the
        // ended touch repeats.
        var moves = Enumerable.Range(1, steps).Select(i => $"touch moved {fromX + (toX - fromX) * i / steps} {fromY + (toY - fromY) * i / steps}");
        return moves.Prepend($"touch began {fromX} {fromY}").Append($"touch ended {toX} {toY}").ToArray();
    }

    [Fact]
    public void RightPieceKeepsItsGrabOffsetAndSnapsOntoItsPlace()
    {
        // Grabbed 0.25 off its centre, let go with the finger at (0.55, 2.05): the piece is at (0.3, 1.8).
        Play("click GameManger.loadLevel 1");
        // The point (0.3, 1.8) is 0.3 and 0.2 off the place at (0, 2), both within half a unit, so
        // the bear snaps there.
        Play(Drag(0.25f, 0.25f, 0.55f, 2.05f));
        Assert.Equal(new Vector2(0f, 2f), At("Bear"));
    }

    /// <summary>
    /// At (0.5, 1.5) both axes are exactly half a unit off and the bear snaps. At (0.75, 2) x is
    /// 0.75 off, and the bear ends back at (0, 0).
    /// </summary>
    [Theory]
    [InlineData(0.5f, 1.5f, 2f)]
    [InlineData(0.75f, 2f, 0f)]
    public void RightPieceSnapsOnlyWithinHalfAUnitOnEachAxis(float releaseX, float releaseY, float endY)
    {
        Play("click GameManger.loadLevel 1");
        Play(Drag(0f, 0f, releaseX, releaseY));
        Assert.Equal(new Vector2(0f, endY), At("Bear"));
    }

    [Fact]
    public void TouchThatBeginsOffEveryPieceMovesNothing()
    {
        // From between the pieces to the right piece's place.
        Play("click GameManger.loadLevel 1");
        // At (1, 1) the bear is a whole unit off on x, and the other pieces are farther, so
        // nothing is grabbed.
        Play(Drag(1f, 1f, 0.25f, 2f));
        Assert.Equal(new Vector2(0f, 0f), At("Bear"));
    }

    [Theory]
    [InlineData("Fox", -2f)]
    [InlineData("Owl", 2f)]
    public void WrongPieceIsDraggedButGoesBackEvenFromThePlace(string piece, float startX)
    {
        var drag = Drag(startX, 0f, 0f, 2f);
        Play("click GameManger.loadLevel 1");
        // Held over the place before release, the piece follows the finger. Once let go, it
        // returns to its start.
        Play(drag.SkipLast(1).ToArray());
        Assert.Equal(new Vector2(0f, 2f), At(piece));
        Play(drag.Last());
        Assert.Equal(new Vector2(startX, 0f), At(piece));
    }

    [Fact]
    public void VictoryPanelOpensOnceOnTheSnapAndItsButtonsWork()
    {
        Play("click GameManger.loadLevel 1");
        Assert.False(Find("VictoryPanel").activeSelf);
        Play(Drag(0f, 0f, 0f, 2f));
        Assert.True(Find("VictoryPanel").activeSelf);
        // Once snapped, the bear stays put when dragged away.
        Play(Drag(0f, 2f, 0f, 0f));
        Assert.Equal(new Vector2(0f, 2f), At("Bear"));

        // GoRate opens the host's link, and RateUs opens the link passed as its argument.
        var output = Play("click GameController.GoRate", "click GameController.RateUs https://example.com/other");
        Assert.Contains("Application.OpenURL https://example.com/rate", output);
        Assert.Contains("Application.OpenURL https://example.com/other", output);
        // From level 1, loadLevel brings in scene 2, whose place is at y = -2.
        Play("click GameController.loadLevel");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Play(Drag(0f, 0f, 0f, -2f));
        Assert.True(MoveCharacter.locked);
        Play("click GameController.goHm");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        Play("click GameManger.loadLevel 1");
        // Escape in a level quits the game, so Step returns false.
        Assert.False(Host.Step("key Escape"));
        Assert.Contains("Application.Quit", console.ToString());
    }

    [Fact]
    public void MenuOpensAndClosesTheRatePanelAndLoadsTheChosenLevel()
    {
        // An empty line runs one frame, which starts the menu. After it, the panel that the host
        // created active is hidden.
        Play("");
        Assert.False(Find("RateUsPanel").activeSelf);
        Play("click GameManger.WantToRate");
        Assert.True(Find("RateUsPanel").activeSelf);
        Play("click GameManger.NotRated");
        Assert.False(Find("RateUsPanel").activeSelf);
        Assert.Contains("Application.OpenURL https://example.com/rate", Play("click GameManger.RateUs"));
        Play("click GameManger.loadLevel 2");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void OneAdManagerShowsANonPersonalisedBannerAcrossSceneLoads()
    {
        // The host adds an AdManager each time it builds the menu. Yet after returning to the
        // menu, the scene holds one, and the ads were set up and shown only once.
        var output = Play("", "click GameManger.loadLevel 1", "click GameController.goHm", "");
        Assert.Equal(1, Count(output, "MobileAds.Initialize ca-app-pub-0000000000000000~0000000000"));
        Assert.Equal(1, Count(output, "BannerView.Show ca-app-pub-0000000000000000/0000000000 at Bottom, extras npa=1"));
        Assert.Single(Engine.objects, o => o.GetComponent<AdManager>() != null);
    }

    [Fact]
    public void EachShowInterShowsAPreloadedInterstitialAndRequestsAnother()
    {
        var output = Play("click GameManger.loadLevel 1", "click RequestInterstitial.showInter", "click RequestInterstitial.showInter");
        Assert.Equal(2, Count(output, "InterstitialAd.Show ca-app-pub-0000000000000000/0000000001, extras npa=1"));
    }

    [Fact]
    public void StoredConsentAsksForPersonalisedAds()
    {
        // With 1 stored under that key before the level loads, both requests go out without the
        // npa extra.
        var output = Play("pref PR#1#GDPR3 1", "click GameManger.loadLevel 1", "click RequestInterstitial.showInter");
        Assert.Contains("0000000000 at Bottom, no extras", output);
        Assert.Contains("0000000001, no extras", output);
    }
}
