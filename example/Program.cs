/*
 * Does Unity's part for the game's scenes: opens SampleScene, then reads commands from standard
 * input, one a line, until the input ends or a script quits. See the README for the commands.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main registers the scene builders, prints a line for each scene load and for quitting, loads
/// SampleScene and then hands each input line to Run until the input ends or a quit. Run picks a
/// command by its first word and word count and drives the game through Engine.PlayFrame, the
/// scene's object list and reflection. Find, TypeInto, Click and Show are its helpers. Every lookup
/// walks SceneManager.sceneObjects in creation order and skips inactive objects, so the first
/// active match wins.
/// </summary>
public static class ScenePlayer
{
    /// <summary>
    /// Set only by the quitting handler. The loop checks it before each read, so a quit raised
    /// during a command ends the run after that command.
    /// </summary>
    private static bool quit;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.sceneLoaded += name => Console.WriteLine("scene " + name);
        Application.quitting += () =>
        {
            Console.WriteLine("quit");
            quit = true;
        };
        // Scenes and both handlers must be in place first, or SampleScene would be unknown and its
        // load unprinted.
        Run("load SampleScene");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>
    /// Carries out one command line; what a script throws is printed and play goes on.
    /// </summary>
    public static void Run(string line)
    {
        // Runs of spaces collapse. An empty or all-space line gives no words, so FirstOrDefault is
        // null.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // Each case also checks the word count, so a command with the wrong count, or a number
            // that does not parse, falls to default.
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "load" when words.Length == 2:
                    SceneManager.LoadScene(words[1]);
                    Engine.PlayFrame();
                    break;
                case "key" when words.Length > 1:
                    // Every name is checked before any is parsed, so one bad name presses nothing.
                    // Case counts: "key Space A" presses both keys in one frame, but "key space"
                    // is refused.
                    if (words.Skip(1).All(Enum.GetNames<KeyCode>().Contains))
                        Engine.PlayFrame(words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
                    else
                        Console.WriteLine("unknown key in: " + line);
                    break;
                // Seconds divided by the 0.02 step, rounded to even: "wait 0.5" plays 25 frames,
                // while "wait 0.01" gives 0.5 and plays none.
                case "wait" when words.Length == 2 && float.TryParse(words[1], out float seconds):
                    for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++)
                        Engine.PlayFrame();
                    break;
                case "type" when words.Length > 1:
                    // The rest is joined by single spaces, so "type Phone 555 1234" passes "555
                    // 1234", and "type Phone" alone clears the field.
                    if (Find<TMP_InputField>(words[1]) is TMP_InputField field)
                        TypeInto(field, string.Join(" ", words.Skip(2)));
                    else
                        Console.WriteLine("no input field shown is named " + words[1]);
                    break;
                case "pick" when words.Length == 3 && int.TryParse(words[2], out int option):
                    // The number is stored as given, with no check against the options.
                    if (Find<TMP_Dropdown>(words[1]) is TMP_Dropdown dropdown)
                        dropdown.value = option;
                    else
                        Console.WriteLine("no dropdown shown is named " + words[1]);
                    break;
                case "click" when words.Length == 2:
                    Click(words[1]);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("cannot read: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            // Reflection, as in Click, wraps a script's exception in TargetInvocationException.
            // Logging the inner exception shows the script's own error.
            Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
        }
    }

    /// <summary>
    /// The component T on the shown object of that name.
    /// </summary>
    public static T Find<T>(string name)
    {
        // An inactive or T-less object of the same name is passed over. With no match the result
        // is default, which is null for classes.
        GameObject found = SceneManager.sceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<T>() != null);
        return found == null ? default : found.GetComponent<T>();
    }

    /// <summary>
    /// Selects the field, replaces its text by the typed characters, passed one at a time through
    /// its validator where it has one, then ends the edit.
    /// </summary>
    private static void TypeInto(TMP_InputField field, string typed)
    {
        field.onSelect.Invoke(field.text);
        // The text starts from empty, not from the field's text, so typing replaces it. onSelect
        // hears the old text. onEndEdit hears the new text, which is already in field.text.
        string text = "";
        int caret = 0;
        foreach (char ch in typed)
        {
            // The validator gets text and caret by reference and places the character itself; its
            // returned char is unused. Without a validator the caret moves on by one, so each
            // character is appended.
            if (field.inputValidator != null)
                field.inputValidator.Validate(ref text, ref caret, ch);
            else
                text = text.Insert(caret++, ch.ToString());
        }
        field.text = text;
        field.onEndEdit.Invoke(field.text);
    }

    /// <summary>
    /// Presses the button whose OnClick entry calls the public method of that name on the scene's
    /// scripts.
    /// </summary>
    private static void Click(string method)
    {
        // Searches every MonoBehaviour on active objects for a public, argument-free instance
        // method, inherited ones included. The first match is called directly; no button object
        // takes part. With no match the tuple is default, so its method is null.
        var target = SceneManager.sceneObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
            .Select(c => (script: c, method: c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes)))
            .FirstOrDefault(t => t.method != null);
        if (target.method == null)
            Console.WriteLine("no button calls " + method);
        else
            target.method.Invoke(target.script, null);
    }

    private static void Show()
    {
        foreach (GameObject shown in SceneManager.sceneObjects.Where(o => o.activeInHierarchy))
        {
            Transform t = shown.transform;
            string line = shown.name + " at " + Numbers(t.position.x, t.position.y, t.position.z)
                + " turned " + Numbers(t.eulerAngles.x, t.eulerAngles.y, t.eulerAngles.z)
                + " scaled " + Numbers(t.localScale.x, t.localScale.y, t.localScale.z);
            if (shown.GetComponent<Renderer>() is Renderer renderer)
                line += " colour " + Numbers(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a);
            // A TextMeshProUGUI's text wins. An input field's text is printed only on an object
            // without one, so its child text object prints on its own line. Newlines are escaped
            // to keep one line per object.
            string text = shown.GetComponent<TextMeshProUGUI>()?.text ?? shown.GetComponent<TMP_InputField>()?.text;
            if (text != null)
                line += " text \"" + text.Replace("\n", "\\n") + "\"";
            Console.WriteLine(line);
        }
    }

    private static string Numbers(params float[] values)
    {
        // Uses the invariant culture, so (1, 0.5f) prints "(1.00, 0.50)" under any locale.
        return "(" + string.Join(", ", values.Select(v => v.ToString("0.00", CultureInfo.InvariantCulture))) + ")";
    }
}
