/*
 * Builds each scene's objects as the scene would hold them, with every field wired. There is no
 * art: a blank object with a Renderer stands for each model.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Registers three scene builders by name. Each builder runs on every load of its scene and makes
/// the objects in the order Find, Click and Show later walk. It fills the scripts' fields before
/// any frame, so each Start sees them. Public fields are set directly and private ones through
/// Wire. Text and InputField make the text pieces.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before any scene is loaded.
    /// </summary>
    public static void Register()
    {
        // SceneManager clears the old objects on each load, so every load builds fresh objects
        // whose scripts start over.
        SceneManager.Register("SampleScene", BuildTitle);
        SceneManager.Register("Main", BuildMain);
        SceneManager.Register("Examples", BuildExamples);
    }

    private static void BuildTitle()
    {
        TitleBall("TitleBall", false, new Vector3(-4, 1, 0), new Vector3(4, 1, 0));
        TitleBall("TransparentTitleBall", true, new Vector3(4, -1, 0), new Vector3(-4, -1, 0));
        // TransitionScreen gets no fields set.
        new GameObject("TransitionScreen", typeof(TransitionScreen));
    }

    private static void TitleBall(string name, bool isTransparent, Vector3 positionOne, Vector3 positionTwo)
    {
        // Start first runs in the next PlayFrame, after these assignments.
        TitleBallAnim anim = new GameObject(name, typeof(Renderer)).AddComponent<TitleBallAnim>();
        anim.isTransparent = isTransparent;
        anim.positionOne = positionOne;
        anim.positionTwo = positionTwo;
    }

    private static void BuildMain()
    {
        EventManager manager = new GameObject("EventManager").AddComponent<EventManager>();
        manager.tesseract = new GameObject("Tesseract", typeof(Renderer));
        manager.tesseract.transform.localScale = new Vector3(10, 10, 10);
        // The prefab is kept out of the scene list, so it gets no Start or Update and is not
        // shown. Copies made by Instantiate do join the scene.
        manager.singularHyperBall = GameObject.CreatePrefab("HyperBall", typeof(HyperBall), typeof(Renderer));
        manager.cam = new GameObject("Main Camera");
        manager.settings = new GameObject("Settings");
        manager.errorImage = new GameObject("ErrorImage");
        // ErrorText is a child of ErrorImage, so deactivating the image also hides the text from
        // Find and Show.
        Text("ErrorText", manager.errorImage);
        manager.instructions = new GameObject("Instructions");
        manager.beginCollection = new GameObject("BeginCollection");
        manager.signButtons = new GameObject("SignButtons");
        manager.eyeOn = new GameObject("eyeOn");
        manager.eyeOff = new GameObject("eyeOff");
        manager.pauseButton = new GameObject("PauseButton");
        manager.playButton = new GameObject("PlayButton");
        manager.itemsForComp = new[]
        {
            new GameObject("SmallComparison", typeof(Renderer)),
            new GameObject("MediumComparison", typeof(Renderer)),
            new GameObject("LargeComparison", typeof(Renderer))
        };
        // These become the input objects' names for the type command, e.g. "type BallCount 20".
        // The order carries over: inputs[0] is SideLength and repPositions[7] is WRot.
        string[] settings = { "SideLength", "BallCount", "Radius", "Speed", "Acceleration", "Jerk" };
        string[] positions = { "XPos", "YPos", "ZPos", "WPos", "XRot", "YRot", "ZRot", "WRot" };
        manager.inputs = System.Array.ConvertAll(settings, name => InputField(name, manager.settings));
        manager.repPositions = System.Array.ConvertAll(positions, name => InputField(name, manager.beginCollection));
        // An empty array, not null, so its Length is 0 before any ball exists.
        manager.hyperBalls = new GameObject[0];
    }

    private static void BuildExamples()
    {
        DropdownSample sample = new GameObject("DropdownSample").AddComponent<DropdownSample>();
        TMP_Dropdown withPlaceholder = new GameObject("DropdownWithPlaceholder").AddComponent<TMP_Dropdown>();
        // This dropdown starts at -1, while the other stays at 0.
        withPlaceholder.value = -1;
        Wire(sample, "text", Text("SelectionText", null));
        Wire(sample, "dropdownWithoutPlaceholder", new GameObject("DropdownWithoutPlaceholder").AddComponent<TMP_Dropdown>());
        Wire(sample, "dropdownWithPlaceholder", withPlaceholder);
        InputField("Phone", null).inputValidator = new TMP_PhoneNumberValidator();
    }

    private static TextMeshProUGUI Text(string name, GameObject parent)
    {
        // RectTransform becomes the object's transform. TextMeshProUGUI.rectTransform casts to it
        // and would throw on a plain Transform.
        GameObject text = new GameObject(name, typeof(RectTransform), typeof(TextMeshProUGUI));
        // A null parent leaves the object at the root.
        text.transform.SetParent(parent?.transform);
        return text.GetComponent<TextMeshProUGUI>();
    }

    private static TMP_InputField InputField(string name, GameObject parent)
    {
        GameObject field = new GameObject(name, typeof(RectTransform), typeof(TMP_InputField));
        field.transform.SetParent(parent?.transform);
        TMP_InputField input = field.GetComponent<TMP_InputField>();
        // Named after the field, e.g. SideLengthText.
        input.textComponent = Text(name + "Text", field);
        return input;
    }

    /// <summary>
    /// Fills a private serialised field by name, as Unity's loader does.
    /// </summary>
    private static void Wire(object script, string field, object value)
    {
        // These flags find only fields declared on the script's own class, not private fields of a
        // base class. A wrong name gives null, and SetValue then throws NullReferenceException.
        script.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(script, value);
    }
}
