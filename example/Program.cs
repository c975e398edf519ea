// The host: it builds the scenes (the menu, two levels) and runs a frame for each line of standard
// input (see the README) until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Each line is handled by Step inside the condition, so the body is empty. The loop stops at the
// end of input, or once Step returns false because the game has quit.
Host.Start();
string line;
while ((line = Console.ReadLine()) != null && Host.Step(line))
{
}

public static class Host
{
    const string RateLink = "https://example.com/rate";

    public static void Start()
    {
        // With the invariant culture, float.Parse in Step and the positions that Step prints use a
        // dot as the decimal mark on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Scene 0 is the menu. Scenes 1 and 2 are levels that differ only in the bear's place, at
        // y = 2 or y = -2.
        Engine.Start(Menu, () => Level(2f), () => Level(-2f));
        SceneManager.LoadScene(0);
    }

    static void Menu()
    {
        new GameObject("AdManager").AddComponent<AdManager>();
        var menu = new GameObject("GameManger").AddComponent<GameManger>();
        menu.RateUsPanel = new GameObject("RateUsPanel");
        menu.Link = RateLink;
    }

    static void Level(float placeY)
    {
        var bearPlace = new GameObject("BearPlace").transform;
        bearPlace.position = new Vector2(0f, placeY);
        // The three pieces stand on y = 0 at x = 0, -2 and 2, two units apart. Only the bear is
        // given a place.
        Piece<MoveCharacter>("Bear", 0f).bearPlace = bearPlace;
        Piece<MoveCharacter1>("Fox", -2f);
        Piece<MoveCharacter2>("Owl", 2f);
        var controller = new GameObject("GameController");
        var game = controller.AddComponent<GameController>();
        game.victoryPanel = new GameObject("VictoryPanel");
        game.link = RateLink;
        controller.AddComponent<RequestInterstitial>();
    }

    /// <summary>
    /// The collider is what Physics2D.OverlapPoint returns, so a touch within reach of the piece
    /// can find it.
    /// </summary>
    static T Piece<T>(string name, float x) where T : MonoBehaviour, new()
    {
        var piece = new GameObject(name);
        piece.transform.position = new Vector2(x, 0f);
        piece.AddComponent<Collider2D>();
        return piece.AddComponent<T>();
    }

    // One frame for the line; false once the game has quit.
    public static bool Step(string line)
    {
        // The appended empty word sends a blank line to case "" and gives a click on a method with
        // no parameters a third word. For example, "key" alone gives words[1] == "", and
        // Enum.Parse then throws ArgumentException, which is caught below.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        Touch? touch = null;
        KeyCode? key = null;
        Action click = null;
        try
        {
            switch (words[0])
            {
                case "touch":
                    // For example, "touch moved 0.5 1" gives a moved touch at (0.5, 1). The phase
                    // word is matched case-insensitively.
                    touch = new Touch { phase = Enum.Parse<TouchPhase>(words[1], true), position = new Vector2(float.Parse(words[2]), float.Parse(words[3])) };
                    break;
                case "key":
                    key = Enum.Parse<KeyCode>(words[1], true);
                    break;
                case "click":
                    // A UI button: the public method on the scene's component of that type.
                    var button = words[1].Split('.');
                    // The first object in Engine.objects that has a component of that type name
                    // wins.
                    var component = Engine.objects.Select(o => o.GetComponent(button[0])).FirstOrDefault(c => c != null);
                    var method = component?.GetType().GetMethod(button[^1]) ?? throw new FormatException();
                    // Every parameter is converted from the same third word, so "click
                    // GameManger.loadLevel 1" passes 1, and a method with no parameters ignores
                    // the word.
                    var arguments = method.GetParameters().Select(p => Convert.ChangeType(words[2], p.ParameterType)).ToArray();
                    // The click is held back so that RunFrame runs it after Start and before
                    // Update.
                    click = () => method.Invoke(component, arguments);
                    break;
                case "pref":
                    PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                    break;
                case "":
                    break;
                default:
                    throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("unreadable line: " + line);
            return true;
        }
        Engine.RunFrame(touch, key, click);
        // Only active objects are listed, each with its x and y.
        var shown = Engine.objects.Where(o => o.activeSelf).Select(o => $"{o.name} ({o.transform.position.x}, {o.transform.position.y})");
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex + " | " + string.Join(" | ", shown));
        return !Application.hasQuit;
    }
}
