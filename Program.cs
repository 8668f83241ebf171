// The start plays the engine's part: builds scene "Game", reads typed commands, runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GPUInstancer;
using TMPro;
using UnityEngine;
using UnityEngine.AzureSky;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float FrameTime = 0.05f;
    const string Usage = "commands: mouse X Y | click | drag DX DY | press attack|flask|refill|restart|exit | hover NAME | leave NAME | wait SECONDS | look";

    public static PlayerCharacterController player;
    static SimpleProgressBar s_healthBar, s_flaskBar;
    static TMP_Text s_soulsText, s_worldSign;
    static GameObject s_youDied, s_damageNumber, s_tile, s_grass;
    static Dictionary<string, Action> s_press;
    static Dictionary<string, Component> s_pointerTargets;

    public static void Main()
    {
        // Prints the status after the first frame, then answers each typed line until input ends
        // or Application.quitting is set.
        Console.WriteLine(Start());
        for (string line; !Application.quitting && (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line));
    }

    public static string Start()
    {
        // The invariant culture makes float.Parse in Run and the number formats in Status use a
        // dot as the decimal separator, whatever the machine's culture is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The builder must be registered before LoadScene, which looks the scene up by this name.
        SceneManager.builders["Game"] = BuildGame;
        SceneManager.LoadScene("Game");
        // One frame runs here so every Start method has run before the first status is printed.
        Engine.Frame(FrameTime);
        return Status();
    }

    public static string Run(string line)
    {
        // RemoveEmptyEntries lets the words be split by several spaces; a blank line gives an
        // empty array, so FirstOrDefault is null and the default case returns Usage.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // A missing word throws IndexOutOfRangeException and a word that is not a number
            // throws FormatException; the catch below turns both into Usage.
            float Number(int i) => float.Parse(words[i]);
            switch (words.FirstOrDefault())
            {
                case "mouse": Input.mousePosition = new Vector3(Number(1), Number(2), 0); break;
                // Engine.Frame clears Input.down after each frame, so the press is seen for
                // exactly this frame; the shared frame after the switch then runs with the button
                // already released.
                case "click": Input.down[0] = true; Engine.Frame(FrameTime); break;
                // Button 1 and the axis deltas are seen by the single frame after the switch;
                // Frame zeroes mouseX and mouseY, and the line after that frame releases the
                // button, so a drag lasts one frame.
                case "drag": Input.held[1] = true; Input.mouseX = Number(1); Input.mouseY = Number(2); break;
                // An unknown name throws KeyNotFoundException, which is answered with Usage.
                case "press": s_press[words[1]](); break;
                // The targets have different types (SimpleButton, MouseOverUI), so MouseOver and
                // MouseOut are found at run time through dynamic.
                case "hover": ((dynamic)s_pointerTargets[words[1]]).MouseOver(); break;
                case "leave": ((dynamic)s_pointerTargets[words[1]]).MouseOut(); break;
                // Runs one frame per FrameTime. The half-frame threshold absorbs float rounding:
                // "wait 1" runs 20 frames, for t = 1, 0.95, … 0.05, and stops when t is near 0.
                // This case returns without the extra frame below.
                case "wait": for (float t = Number(1); t > FrameTime / 2; t -= FrameTime) Engine.Frame(FrameTime); return Status();
                case "look": return Look();
                default: return Usage;
            }
        }
        catch (Exception e) when (e is FormatException or IndexOutOfRangeException or KeyNotFoundException)
        {
            return Usage;
        }
        Engine.Frame(FrameTime);
        Input.held[1] = false;
        return Status();
    }

    static string Status()
    {
        // A destroyed player compares equal to null through Object's bool conversion, so it is
        // reported as "none".
        MapTile tile = player ? player.currentTile : null;
        // Only an active World counts, so the Forest template under the inactive Prefabs root is
        // never picked here.
        GameObject world = Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<World>());
        return $"player {(player ? player.transform.position : "none")} tile {(tile ? tile.tileCenter : "none")} | health {s_healthBar.barVal:0.##}"
            + $" | flask {s_flaskBar.barVal:0.##} | souls {s_soulsText.text} | sign {(s_worldSign.gameObject.activeSelf ? s_worldSign.text : "none")}"
            + $" | world {world.name} | you died {(s_youDied.activeSelf ? "shown" : "hidden")}";
    }

    /// <summary>
    /// Lists active objects with a nonzero scale that have an enabled MeshRenderer, a text, a GPUI
    /// manager or a Camera. World icons start at zero scale, so they are hidden until something
    /// scales them.
    /// </summary>
    static string Look() => string.Join("\n", Engine.objects.Where(g => g.activeInHierarchy && g.transform.localScale != Vector3.zero).Select(g =>
    {
        var renderer = g.GetComponent<MeshRenderer>();
        var text = g.GetComponent<TMP_Text>();
        var alive = g.GetComponent<AliveObject>();
        var manager = g.GetComponent<GPUInstancerManager>();
        return (renderer && renderer.enabled) || text || manager || g.GetComponent<Camera>() ? $"{g.name} {g.transform.position}"
            + (alive ? $" health {alive.health}" : "") + (text ? $" text \"{text.text}\"" + (text.color == Color.green ? " green" : "") : "")
            + (renderer && renderer.sharedMaterial ? $" material {renderer.sharedMaterial.name}" : "")
            + (manager ? $" offset {manager.globalPositionOffset}" : "") + (g.GetComponent<Camera>() ? $" rotation {g.transform.eulerAngles}" : "") : null;
    }).Where(line => line != null));

    /// <summary>
    /// Sets fields by name from name/value pairs through reflection, for example Set(bar, "m_mode",
    /// mode). GetField is looked up on the static type T, so a private field must be declared on T
    /// itself. A name that is not found gives a null FieldInfo and throws.
    /// </summary>
    static T Set<T>(T component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }

    /// <summary>
    /// A named layer becomes its index through LayerMask; visible adds a MeshRenderer so Look lists
    /// the object.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0, string layer = "Default", bool visible = false, bool active = true)
    {
        var g = new GameObject(name, parent?.transform) { layer = LayerMask.NameToLayer(layer) };
        g.transform.localPosition = new Vector3(x, y, z);
        if (visible) g.AddComponent<MeshRenderer>();
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Registers the same name both as a pointer target and as a press command. The press runs
    /// click only while the button's object is active in the hierarchy, so "press restart" does
    /// nothing while YouDied is hidden.
    /// </summary>
    static void Button(string name, GameObject parent, Action click)
    {
        var g = Make(name, parent);
        s_pointerTargets[name] = Set(g.AddComponent<SimpleButton>(), "m_image", g.AddComponent<Image>());
        s_press[name] = () => { if (g.activeInHierarchy) click(); };
    }

    /// <summary>
    /// Each of the two child RectTransforms also carries an Image, used as the radial bar and its
    /// change bar.
    /// </summary>
    static SimpleProgressBar Bar(string name, GameObject parent, SimpleProgressBarMode mode)
    {
        var g = Make(name, parent);
        var bar = Set(g.AddComponent<SimpleProgressBar>(), "m_mode", mode);
        bar.m_bar = Make("Bar", g).AddComponent<RectTransform>();
        bar.m_barChange = Make("BarChange", g).AddComponent<RectTransform>();
        bar.m_radialBar = bar.m_bar.gameObject.AddComponent<Image>();
        bar.m_radialBarChange = bar.m_barChange.gameObject.AddComponent<Image>();
        return bar;
    }

    /// <summary>
    /// Places the object at (x, 0, z) with full health, a damage value and a tile raycaster.
    /// </summary>
    static GameObject Living(string name, GameObject parent, float x, float z, int health, int damage)
    {
        var g = Make(name, parent, x, 0, z, visible: true);
        g.AddComponent<ObjectTileRaycaster>();
        Set(g.AddComponent<AliveObject>(), "m_maxHealth", health, "m_health", health, "m_damageNumberPrefab", s_damageNumber);
        g.AddComponent<DamageData>().damage = damage;
        return g;
    }

    static GameObject World(string name, GameObject parent, int level)
    {
        // The children are made in a fixed order: "objects" must be child 0 because BuildGame
        // finds it with GetChild(0).
        var w = Make(name, parent);
        Make("objects", w);
        Set(Make("Grid", w).AddComponent<Grid>(), "m_tilePrefab", s_tile);
        Set(Make("GrassSpawner", w).AddComponent<GrassSpawner>(), "m_grassPrefab", s_grass).enabled = false;
        var spawn = Make("SpawnPoint", w).AddComponent<PlayerSpawnPosition>();
        Set(spawn, "m_particles", Make("SpawnFX", spawn.gameObject, active: false).AddComponent<ParticleSystem>());
        Set(w.AddComponent<World>(), "m_level", level, "m_playerSpawnPosition", spawn);
        return w;
    }

    /// <summary>
    /// The order matters. Set stores a field's value at call time, so s_tile, s_grass and
    /// s_damageNumber must be assigned before World and Living read them.
    /// </summary>
    static void BuildGame()
    {
        s_press = new();
        s_pointerTargets = new();

        // The Prefabs root is inactive, so templates under it get no Start or Update. A copy takes
        // the template's own activeSelf, so cloned tiles are active.
        var prefabs = Make("Prefabs", null, active: false);
        var tile = s_tile = Make("Tile", prefabs, layer: "MapTile");
        var collider = tile.AddComponent<BoxCollider>();
        collider.center = new Vector3(0, -0.5f, 0);
        collider.enabled = false;
        Set(tile.AddComponent<MapTile>(), "m_collider", collider, "m_highlight", Make("Highlight", tile, visible: true, active: false),
            "m_selection", Make("Selection", tile, visible: true, active: false));
        var damageNumber = s_damageNumber = Make("DamageNumber", prefabs);
        Set(damageNumber.AddComponent<DamageNumber>(), "m_text", damageNumber.AddComponent<TMP_Text>());
        var souls = Make("Souls", prefabs, visible: true);
        souls.AddComponent<Souls>().ammount = 100;
        souls.AddComponent<ObjectTileRaycaster>();
        s_grass = Make("Grass", prefabs);
        var trunk = Make("TreeTrunk", prefabs, visible: true);
        trunk.AddComponent<ObjectTileRaycaster>();
        trunk.AddComponent<DamageData>().damage = 40;
        Set(trunk.AddComponent<TreeTrunk>(), "m_fx", Make("TrunkFX", trunk).AddComponent<ParticleSystem>());

        var forest = World("Forest", prefabs, 1);
        // Child 0 is the "objects" holder made first in World.
        var forestObjects = forest.transform.GetChild(0).gameObject;
        forest.AddComponent<GPUInstancerFloatingOriginHandler>().gPUIManagers = new() { Make("GPUIManager", forest).AddComponent<GPUInstancerManager>() };
        var tree = Living("Tree", forestObjects, 0, 1, 20, 0);
        Set(tree.AddComponent<Tree>(), "m_trunkPrefab", trunk);
        tree.AddComponent<MapObject>();
        // EnemyBehindTree at (0, 2) lies beyond the Tree at (0, 1) on the same x.
        foreach (var enemy in new[] { Living("Enemy", forestObjects, 1, 0, 60, 50), Living("EnemyBehindTree", forestObjects, 0, 2, 40, 50) })
        {
            enemy.AddComponent<MapObject>();
            enemy.AddComponent<Character>();
            Set(enemy.AddComponent<SoulsDrop>(), "m_soulsPrefab", souls);
        }
        Make("Banner", Make("Ruins", forestObjects, 2, 0, 2)).AddComponent<ShowOnWorldLoad>();

        var hud = Make("HUD", null);
        s_healthBar = Bar("HealthBar", hud, SimpleProgressBarMode.WIDTH);
        s_flaskBar = Bar("FlaskBar", hud, SimpleProgressBarMode.RADIAL);
        s_soulsText = Make("SoulsCounter", hud).AddComponent<TMP_Text>();
        var worldUI = Make("WorldUI", hud);
        s_worldSign = Make("WorldSign", worldUI, active: false).AddComponent<TMP_Text>();
        Set(worldUI.AddComponent<WorldUI>(), "m_text", s_worldSign);
        s_youDied = Make("YouDied", hud, active: false);
        s_youDied.AddComponent<TMP_Text>().text = "You died";
        s_youDied.AddComponent<YouDiedUI>();
        Button("restart", s_youDied, s_youDied.AddComponent<RestartButton>().RestartGame);
        Button("exit", s_youDied, s_youDied.AddComponent<ExitGameButton>().ExitGame);
        s_pointerTargets["panel"] = Make("panel", hud).AddComponent<MouseOverUI>();

        var game = Make("Game", null);
        // The player has no parent and starts at the origin with 100 health and 20 damage.
        var playerObject = Living("Player", null, 0, 0, 100, 20);
        playerObject.AddComponent<Character>();
        player = Set(playerObject.AddComponent<PlayerCharacterController>(), "m_youDiedUI", s_youDied.GetComponent<YouDiedUI>(), "m_flaskBar", s_flaskBar);
        Set(s_healthBar.gameObject.AddComponent<HealthBar>(), "m_aliveObject", playerObject.GetComponent<AliveObject>());
        Set(s_soulsText.gameObject.AddComponent<SoulsUI>(), "m_playerCharacterController", player, "m_text", s_soulsText);
        Button("attack", hud, player.ShowAttackRadius);
        Button("flask", hud, player.UseFlask);
        Button("refill", hud, player.RefillFlask);

        // The camera sits 20 units above the origin. Both raycasters share the one Camera
        // component.
        var camera = Make("Camera", null, 0, 20, 0);
        var cam = camera.AddComponent<Camera>();
        Set(camera.AddComponent<ScreenTileRaycaster>(), "m_cam", cam);
        Set(camera.AddComponent<WorldsRaycaster>(), "m_cam", cam);
        camera.AddComponent<AzureCameraOrbit>();

        var hub = World("Hub", null, 0);
        // Fills a 5 by 5 grid: i / 5 (integer division) gives x and i % 5 gives z. For example, i
        // = 7 gives (1, 0, 2).
        for (int i = 0; i < 25; i++)
            UnityEngine.Object.Instantiate(tile, hub.transform.Find("Grid")).transform.localPosition = new Vector3(i / 5, 0, i % 5);
        Make("Wall", hub, 0, 0, 4, visible: true).AddComponent<BuildingsElementsHider>();
        // At (4, 0, 4) the forest holder sits on the corner tile of the 5 by 5 grid.
        var forestHolder = Make("ForestHolder", hub, 4, 0, 4);
        forestHolder.AddComponent<ObjectTileRaycaster>();
        // The hub holder gets an existing world object, while the forest holder gets only the
        // template, m_worldPrefab.
        var holders = new List<WorldHolder>
        {
            Set(Make("HubHolder", game).AddComponent<WorldHolder>(), "m_worldGO", hub, "m_world", hub.GetComponent<World>(), "m_name", "Hub"),
            Set(forestHolder.AddComponent<WorldHolder>(), "m_worldPrefab", forest, "m_name", "Forest"),
        };

        var icons = Make("WorldIcons", null, 20, 1, 0);
        Make("IconArea", icons, -0.5f, -1, 0.5f, "WorldSphereTrigger").AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
        var iconSpheres = holders.Select(holder =>
        {
            var icon = Make(holder.name + "Icon", icons, layer: "WorldSphere", visible: true);
            // Zero scale keeps each icon out of Look.
            icon.transform.localScale = Vector3.zero;
            icon.AddComponent<BoxCollider>();
            return Set(icon.AddComponent<WorldIconSphere>(), "m_defaultMaterial", new Material { name = "Default" }, "m_selectedMaterial", new Material { name = "Selected" });
        }).ToList();
        // Game is wired last, once the holders, icon spheres and player all exist.
        Set(game.AddComponent<Game>(), "m_worldHolders", holders, "m_worldIcons", iconSpheres, "m_player", player);

    }
}
