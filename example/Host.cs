// The host's part that Unity plays for these scripts: it builds each scene in code with the objects that the
// scripts look up, wires the scripts' fields, binds the buttons and runs frames, driven by typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PlayFab;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the bindings of the loaded scene that commands act on. Build rebuilds them for each scene,
/// and scripts only ever see the objects and fields it sets up.
/// </summary>
public static class Host
{
    /// <summary>
    /// Each name is used twice in GameScene: once for an inventory icon, whose sprite carries that
    /// name, and once for a store shelf. Named therefore returns the inventory icon, which is made
    /// first.
    /// </summary>
    static readonly string[] Equipment = { "strawHat", "apron", "boots", "shovel", "wateringCan" };
    /// <summary>
    /// Holds the action Click runs for each clickable object. Only objects listed here can be
    /// clicked. Build clears it with every scene, because the scene's objects are replaced then.
    /// </summary>
    static readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();
    /// <summary>
    /// Maps text objects to the validator that Type feeds characters through. Only the InputFields
    /// scene fills it, so in other scenes typed characters are appended as they are.
    /// </summary>
    static readonly Dictionary<GameObject, TMP_InputValidator> validators = new Dictionary<GameObject, TMP_InputValidator>();
    /// <summary>
    /// Start sets this before the scene is built, so BuildBenchmark03 can read it. It keeps its
    /// value for any later builds in the same run.
    /// </summary>
    static string[] sceneArguments;

    /// <summary>
    /// The first argument names the scene and defaults to LoginScene, and the rest become scene
    /// arguments. For example, "Benchmark03 1 200" starts Benchmark03 with SpawnType 1 and
    /// NumberOfNPC 200. After that, one command is run per input line.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args.FirstOrDefault() ?? "LoginScene", args.Skip(1).ToArray());
        string line;
        // Quitting is checked before each read, so a quit during a command ends the loop without
        // waiting for more input. The loop also ends when input runs out.
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
            Do(line);
    }

    /// <summary>Starts a fresh title and run on that scene; Benchmark03 takes SpawnType and NumberOfNPC.</summary>
    public static void Start(string scene, params string[] arguments)
    {
        // The title is reset first, so the first frame's Start calls meet a title with no players
        // and nobody logged in.
        TitleServer.Reset();
        sceneArguments = arguments;
        // Engine.Start clears PlayerPrefs and calls Build through the engine's scene loader. Build
        // must succeed here, because an exception it throws is not caught the way command errors
        // are.
        Engine.Start(Build, scene);
        // One frame runs before any command is read, so every active script has had Start and one
        // Update when the first command arrives.
        Engine.Frame();
    }

    public static void Do(string command)
    {
        // The split gives at most three words, so the text after "type <field>" keeps its spaces.
        // For example, "type EmailTXT a b" gives the words type, EmailTXT and "a b". An empty line
        // gives one empty word, which falls to the help text.
        string[] words = command.Trim().Split(' ', 3);
        try
        {
            switch (words[0])
            {
                case "type": Type(words[1], words.Length > 2 ? words[2] : ""); break;
                case "click": Click(words[1]); break;
                // Parsing uses the invariant culture, so "0.5" means half a second whatever the
                // machine's locale is.
                case "wait": Engine.Run(double.Parse(words[1], CultureInfo.InvariantCulture)); break;
                // Enum.Parse is case-sensitive here. The key is held for exactly one frame.
                case "key": Engine.Frame(Enum.Parse<KeyCode>(words[1])); break;
                case "show": Show(); break;
                default: Console.WriteLine("commands: type <field> [text], click <object>, wait <seconds>, key <KeyCode>, show"); break;
            }
        }
        catch (Exception e)
        {
            // Every failure of a command is logged and the loop keeps going. This includes a
            // missing word, a bad number, an unknown key, or an object that can't be found or
            // can't be clicked.
            Debug.LogError(e);
        }
    }

    static GameObject Active(string path) => GameObject.Find(path) ?? throw new ArgumentException("no active object " + path);

    /// <summary>Types into a cleared field a character at a time, through its validator where it has one.</summary>
    static void Type(string field, string typed)
    {
        GameObject input = Active(field);
        validators.TryGetValue(input, out TMP_InputValidator validator);
        // Typing always starts from an empty text with the caret at 0, so each type command
        // replaces what the field held.
        string text = "";
        int caret = 0;
        foreach (char ch in typed)
        {
            // The validator may change the text and caret as it likes, and its returned character
            // is ignored. Without a validator, "ab" ends as text "ab" with caret 2.
            if (validator != null)
                validator.Validate(ref text, ref caret, ch);
            else
            {
                text += ch;
                caret++;
            }
        }
        // The text is stored with the same trailing zero-width space that the fields are built
        // with. A script reading it gets the typed text followed by that one character.
        input.GetComponent<TextMeshProUGUI>().text = text + "\u200B";
        Console.WriteLine($"{field}: {text} (caret {caret})");
    }

    static void Click(string path)
    {
        // The object must be both active and bound. An inactive button such as NextBTN, before a
        // script shows it, fails here.
        if (!buttons.TryGetValue(Active(path), out Action press)) throw new ArgumentException(path + " is not a button");
        press();
        // A frame runs after the press, so Updates and any Invokes that are due by then run before
        // the next command.
        Engine.Frame();
    }

    static void Show()
    {
        foreach (GameObject go in Engine.Objects.Where(go => go.transform.parent == null))
            Show(go.transform, "");
    }

    static void Show(Transform transform, string path)
    {
        // An inactive object is skipped together with its whole subtree, as with MessageBoard
        // while it is hidden.
        if (!transform.gameObject.activeSelf) return;
        path += transform.gameObject.name;
        // Components whose ToString is empty are left out. A text component shows as its quoted
        // text, so a line reads like GoldTXT: "..." under its parent's path.
        string shows = string.Join(" ", transform.gameObject.GetComponents<Component>().Select(component => component.ToString()).Where(shown => shown != ""));
        Console.WriteLine(shows == "" ? path : path + ": " + shows);
        foreach (Transform child in transform)
            Show(child, path + "/");
    }

    /// <summary>
    /// The engine calls this with the scene name on every load. Unknown names throw.
    /// </summary>
    static void Build(string scene)
    {
        buttons.Clear();
        validators.Clear();
        switch (scene)
        {
            case "LoginScene": BuildLoginScene(); break;
            case "GameScene": BuildGameScene(); break;
            case "Benchmark03": BuildBenchmark03(); break;
            case "InputFields": BuildInputFields(); break;
            default: throw new ArgumentException("no scene " + scene);
        }
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root.
        go.transform.parent = parent?.transform;
        return go;
    }

    static GameObject Text(string name, GameObject parent = null, string text = "")
    {
        GameObject go = Make(name, parent);
        go.AddComponent<TextMeshProUGUI>().text = text;
        return go;
    }

    /// <summary>The first object of that name in the scene, inactive ones too.</summary>
    static GameObject Named(string name) => Engine.Objects.FirstOrDefault(go => go.name == name);

    /// <summary>Adds the script and sets each of its GameObject fields to the scene's object of the same name.</summary>
    static T Script<T>(GameObject go) where T : MonoBehaviour, new()
    {
        T script = go.AddComponent<T>();
        // Only public fields are wired. A field stays null where no object has its name, so
        // scripts must be added after the objects they name exist.
        foreach (var field in typeof(T).GetFields().Where(field => field.FieldType == typeof(GameObject)))
            field.SetValue(script, Named(field.Name));
        return script;
    }

    static void BuildLoginScene()
    {
        // The email and password fields start with the same zero-width space that Type writes
        // after typed text.
        Text("EmailTXT", null, "\u200B");
        Text("PasswordTXT", null, "\u200B");
        Text("MessageTXT");
        GameObject login = Make("LoginBTN"), quickLogin = Make("QuickLoginBTN"), next = Make("NextBTN");
        // NextBTN starts inactive, so clicking it fails until something activates it.
        next.SetActive(false);
        buttons[login] = Script<LoginButton>(login).Click;
        var quick = Script<QuickLoginButton>(quickLogin);
        // This field is set by hand after Script, because no object is named after the field, and
        // Script left it null.
        quick.MessageFeedback = Named("MessageTXT");
        buttons[quickLogin] = quick.Click;
        buttons[next] = Script<NextSceneButton>(next).Click;
    }

    static void BuildGameScene()
    {
        GameObject tabs = Make("TopButtons");
        foreach (string tab in new[] { "Farm", "Equip", "Inventory", "Store" })
        {
            Make(tab + "BTN", tabs);
            // Each panel is a root object with a RectTransform, apart from its tab button under
            // TopButtons.
            Make(tab + "Panel").AddComponent<RectTransform>();
        }
        GameObject refresh = Make("RefreshBTN"), farm = Named("FarmPanel"), store = Named("StorePanel");
        for (int i = 1; i <= 8; i++)
        {
            // Slots are named Slot1 to Slot8. Each one holds an Image plus children whose names
            // derive from it, such as Slot3Slider and Slot3ProcessTXT.
            GameObject slot = Make("Slot" + i, farm);
            slot.AddComponent<Image>();
            Make(slot.name + "Slider", slot).AddComponent<Slider>();
            Text(slot.name + "ProcessTXT", slot);
        }
        Text("GoldTXT", farm);
        Text("SeedsTXT", farm);
        Text("FlowersTXT", farm);
        GameObject grass = Make("Grass", farm);
        // Both objects go under EquipPanel. BodyObject holds the five equipment positions as
        // Images.
        GameObject body = Make("BodyObject", Named("EquipPanel")), board = Make("StatusBoard", Named("EquipPanel"));
        foreach (string position in new[] { "head", "chest", "feet", "leftHand", "rightHand" })
            Make(position, body).AddComponent<Image>();
        Text("FlowerGrowthBonusTXT", Make("FlowerGrowthBonus", board));
        Text("FlowerPriceBonusTXT", Make("FlowerPriceBonus", board));
        GameObject inventory = Make("InventoryListObject", Named("InventoryPanel"));
        // Store shelves sit at StorePanel/ItemsList/equips, with one shelf per equipment name
        // holding Name and Price texts.
        GameObject shelves = Make("equips", Make("ItemsList", store));
        foreach (string item in Equipment)
        {
            Make(item, inventory).AddComponent<Image>().sprite = new Sprite { name = item };
            GameObject shelf = Make(item, shelves);
            Text("Name", shelf);
            Text("Price", shelf);
        }
        Text("BuySeedsPriceTXT", store);
        GameObject buySeeds = Make("BuySeedsBTN", store);
        Text("SellFlowersPriceTXT", store);
        GameObject sellFlowers = Make("SellFlowersBTN", store);
        GameObject message = Make("MessageBoard");
        // The child text has the same name as its parent, so Named("MessageBoard") finds the
        // parent, which was made first. Deactivating the parent hides both.
        Text("MessageBoard", message);
        message.SetActive(false);

        // Scripts are added only after every object exists, so Script's lookups by field name can
        // find them.
        var top = Script<TopButtonScript>(tabs);
        buttons[Named("FarmBTN")] = top.ClickFarmBTN;
        buttons[Named("EquipBTN")] = top.ClickEquipBTN;
        buttons[Named("InventoryBTN")] = top.ClickInventoryBTN;
        buttons[Named("StoreBTN")] = top.ClickStoreBTN;
        // The four sprites are Sprite fields, which Script does not wire, so they are set here.
        // Each is named for a slot state.
        var game = Script<RefreshButtonScript>(refresh);
        game.image0 = new Sprite { name = "locked" };
        game.image1 = new Sprite { name = "empty" };
        game.image2 = new Sprite { name = "growing" };
        game.image3 = new Sprite { name = "ready" };
        buttons[refresh] = game.RefreshLocalData;
        foreach (Transform slot in farm.transform)
            if (slot.gameObject.name.StartsWith("Slot")) buttons[slot.gameObject] = () => game.ClickSlotBTN(slot.gameObject);
        buttons[grass] = game.ClickGrass;
        foreach (Transform item in inventory.transform) buttons[item.gameObject] = () => game.ClickWearEquipment(item.gameObject);
        foreach (Transform item in shelves.transform) buttons[item.gameObject] = () => game.ClickBuyEquipment(item.gameObject);
        // The buy and sell buttons pass themselves to their handlers.
        buttons[buySeeds] = () => game.ClickSeedsBTN(buySeeds);
        buttons[sellFlowers] = () => game.ClickFlowersBTN(sellFlowers);
    }

    static void BuildBenchmark03()
    {
        var benchmark = Make("Benchmark03").AddComponent<Benchmark03>();
        benchmark.TheFont = new Font { name = "TheFont", material = new Material { name = "TheFont material" } };
        // Both arguments are optional. int.Parse throws on a value that is not a number, which
        // stops Start.
        if (sceneArguments.Length > 0) benchmark.SpawnType = int.Parse(sceneArguments[0]);
        if (sceneArguments.Length > 1) benchmark.NumberOfNPC = int.Parse(sceneArguments[1]);
    }

    static void BuildInputFields()
    {
        // Each field gets its own validator. Type passes every character typed into that field
        // through it.
        validators[Text("DigitTXT", null, "\u200B")] = new TMP_DigitValidator();
        validators[Text("PhoneTXT", null, "\u200B")] = new TMP_PhoneNumberValidator();
    }
}
