// The host: Unity's part and no more. It builds the scene that GameInstaller's serialized fields
// point at and the level pieces as prefabs under "Levels" and "BtwLevels", runs InstallBindings and
// every Initialize, runs frames (Time, DOTween, every Tick), and turns typed lines into what a player
// and the engine do. There is no physics engine: `hit` and `miss` say what the ball touched.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace QuickGolf.Example
{
    /// <summary>
    /// Runs the game without a live engine. Build disposes the previous scene's bindings, then
    /// makes the camera, the ball, the UI and every settings object that GameInstaller's fields
    /// name, and registers the level pieces. It then installs the bindings and runs each Initialize
    /// once. Frame advances one fixed step, moving time and tweens before every Tick. Run turns one
    /// text command into a tap, a wait, a ball contact or a raised menu event, and answers with
    /// Status, one line read from the container and from the objects Fill recorded.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// One step of a 60-per-second clock. Frame and Wait both count in these steps, so a wait
        /// of 0.5 seconds runs 30 frames.
        /// </summary>
        private const float FrameTime = 1f / 60;
        /// <summary>
        /// Instance fields of any visibility, so the installer's private serialized fields and the
        /// private settings fields that Set writes are all found.
        /// </summary>
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Rise of each piece's right edge over its left one; the tutorial is flat.
        private static readonly int[] playRises = { 0, 0, 1, -1, 0, 1, -1, 0 };
        /// <summary>
        /// Rise of each connector Btw1 to Btw8, in order. In BuildLevelPrefabs a positive rise puts
        /// the bottom marker at -1.5, and any other rise puts it at min(0, rise) - 2.5.
        /// </summary>
        private static readonly int[] betweenRises = { 1, 1, 2, -1, -1, -2, 0, 0 };

        /// <summary>
        /// The scene built last. The next Build disposes its container's IDisposables before
        /// replacing it.
        /// </summary>
        private static Scene current;
        /// <summary>
        /// Resolved once, at the end of Build after every Initialize, so Frame ticks in the
        /// container's resolve order.
        /// </summary>
        private List<ITickable> tickables;
        /// <summary>
        /// The panels, Texts and btn-named objects that Fill created. Status reports the active
        /// ones by name.
        /// </summary>
        private List<Object> shown = new List<Object>();

        /// <summary>
        /// Null until InstallBindings has run in Build, and Get, Status and Settings-based lookups
        /// through the container depend on it.
        /// </summary>
        private DiContainer Container { get; set; }
        private GameInstaller Installer { get; set; }
        private UImanager UI { get; set; }
        public Ball Ball { get; private set; }

        /// <summary>
        /// Resolves from the installed container, so a class bound AsSingle comes back as the same
        /// instance that Frame ticks.
        /// </summary>
        public T Get<T>() { return Container.Resolve<T>(); }

        /// <summary>
        /// A new scene with the game started; testLevel starts LevelsManager's test-level mode on
        /// the piece Level1.
        /// </summary>
        public static Scene Build(bool testLevel = false)
        {
            // Leaving the last scene disposes what it bound, as Zenject does when a scene unloads.
            if (current != null)
                foreach (var disposable in current.Container.ResolveAll<IDisposable>())
                    disposable.Dispose();
            Application.identifier = "com.quickgolf.game";
            Application.LoadLevel("MainScene");
            var scene = current = new Scene();
            // Placed ten units back along z so the course at z 0 lies in front of it. Status
            // reports this camera's x.
            new GameObject("Main Camera", typeof(Camera)).transform.position = new Vector3(0, 0, -10);
            // The ball has a collider and a rigidbody. hit and miss send their messages to this
            // object, and Status reads its velocity through RigidBall.
            scene.Ball = new GameObject("Ball", typeof(Ball), typeof(CircleCollider2D), typeof(Rigidbody2D)).GetComponent<Ball>();
            scene.UI = new GameObject("UImanager", typeof(UImanager)).GetComponent<UImanager>();
            // Every piece is registered under Resources before the installer runs. Only Tutorial
            // and Level1 are looked up by name below.
            var prefabs = BuildLevelPrefabs();

            // Each field gets the scene's ball or a fresh settings object run through Fill. The
            // true argument lets Activator use a nonpublic constructor.
            scene.Installer = new GameObject("SceneContext", typeof(GameInstaller)).GetComponent<GameInstaller>();
            // DeclaredOnly keeps the base installer's own fields out, so only the fields
            // GameInstaller declares are filled.
            foreach (var field in typeof(GameInstaller).GetFields(Fields | BindingFlags.DeclaredOnly))
                field.SetValue(scene.Installer, field.FieldType == typeof(Ball) ? scene.Ball : scene.Fill(Activator.CreateInstance(field.FieldType, true)));

            // Settings hands back the object stored in the installer field itself, so the writes
            // below reach what InstallBindings binds.
            var levels = scene.Settings<LevelsManager.Settings>();
            Set(levels, "tutorialLevel", prefabs["Tutorial"]);
            Set(levels, "testLevel", prefabs["Level1"]);
            Set(levels, "isLevelTest", testLevel);
            Set(levels, "distInactive", 17f);
            // PointToDown is one of the Transforms Fill made. BuildLevelPrefabs shapes the
            // connectors against this height of 1.
            levels.PointToDown.position = new Vector3(0, 1, 0);
            Set(scene.Settings<CameraCtrl.Settings>(), "offSetX", 2.5f);
            Set(scene.Settings<ThemesController.Settings>(), "firstTheme", "Normal");
            Set(scene.Settings<GameController.Settings>(), "punchForce", 1.5f);
            Set(scene.Settings<MenuStateTimerShow.Settings>(), "seconds", 3f);
            var rotate = scene.Settings<PunchStateRotate.Settings>();
            Set(rotate, "angleStart", 15f);
            Set(rotate, "angleEnd", 75f);
            Set(rotate, "rotateSpeed", 2f);
            Set(rotate, "dotOpacity", 0.4f);
            var gameOver = scene.Settings<MenuStateGameOver.Settings>();
            Set(gameOver, "giftShowEvery", 3);
            Set(gameOver, "linkToLike", "https://www.facebook.com/quickgolf");
            // These parts are moved under the game-over panel, which Fill left inactive. Hiding or
            // showing the panel now hides or shows them too, and Status sees that through
            // activeInHierarchy.
            foreach (var part in new Component[] { gameOver.BtnGift, gameOver.BtnRewVideo, gameOver.BtnThemes, gameOver.TxtBestLvlNumb,
                                                   gameOver.TxtLvlAchieve, gameOver.TxtCoinsQTY, gameOver.IconSound, gameOver.SignNewTheme.transform })
                part.transform.parent = gameOver.PanelGameOver.transform;
            var earnCoins = scene.Settings<MenuStateEarnCoins.Settings>();
            Set(earnCoins, "volumeGetCoins", 1f);
            // The earned-coins text goes under its panel for the same reason, so it is shown only
            // with the panel.
            earnCoins.TxtEarnedCoins.transform.parent = earnCoins.PanelCoinsEarned.transform;

            var menu = scene.Settings<MenuHandler.MenuSettings>();
            Set(menu, "volumeClick", 1f);
            // Fill makes components on active objects, so without this the state text and the
            // clock would count as shown from the first status.
            menu.TxtGameState.gameObject.SetActive(false);
            menu.clock.gameObject.SetActive(false);
            // Each theme name gets a child under ThemesContent holding one child per MenuTheme
            // state and a Coins Text. All names come from the enums, so a new theme or state gets
            // matching objects automatically.
            foreach (var theme in Enum.GetNames(typeof(ThemesController.ThemesType)))
            {
                var item = Child(menu.ThemesContent, theme, 0, 0);
                foreach (var state in Enum.GetNames(typeof(MenuTheme.States)))
                    Child(item, state, 0, 0);
                Child(item, "Coins", 0, 0).gameObject.AddComponent<Text>();
            }
            // Five dots placed along the punch holder's x axis, 0.6 apart from 0.6 to 3.0, each
            // with a SpriteRenderer.
            var dots = Child(scene.Settings<PunchCursor.Settings>().PunchDirHolder.transform, "Dots", 0, 0);
            for (int i = 1; i <= 5; i++)
                Child(dots, "Dot" + i, 0.6f * i, 0).gameObject.AddComponent<SpriteRenderer>();

            // Bindings come first, then every Initialize in the order the container resolves them,
            // which follows GameInstaller's binding order.
            scene.Installer.InstallBindings();
            scene.Container = scene.Installer.Container;
            foreach (var initializable in scene.Container.ResolveAll<IInitializable>())
                initializable.Initialize();
            scene.tickables = scene.Container.ResolveAll<ITickable>();
            return scene;
        }

        /// <summary>One frame: time moves on, tweens advance, every Tick runs; tap is a tap in it.</summary>
        public void Frame(bool tap = false)
        {
            // The step is fixed, and Time.time grows by it each frame, so 60 frames move it on by
            // one second up to float rounding.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            // The tap flag holds only for this frame's Ticks and is cleared after them, so one tap
            // command is seen exactly once.
            Input.tapThisFrame = tap;
            // Tweens move before the ticks, so every Tick in this frame sees them already advanced
            // by one step.
            DOTween.ManualUpdate(FrameTime, FrameTime);
            foreach (var tickable in tickables)
                tickable.Tick();
            Input.tapThisFrame = false;
        }

        private void Wait(float seconds)
        {
            // Rounds to whole frames. 0.5 seconds is 30 frames, 0.01 seconds rounds 0.6 up to 1
            // frame, and 0.005 seconds rounds 0.3 down to no frame.
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
                Frame();
        }

        /// <summary>
        /// Runs one command and returns the status line: tap, wait S, hit NAME, miss,
        /// click EVENT [ARG] (MenuEvent), menu EVENT [ARG] (MenuTestEvent), ui METHOD (UImanager).
        /// </summary>
        public string Run(string line)
        {
            // Splits into at most three words, so the third keeps any spaces. "menu ShowText hello
            // world" gives the event ShowText with the argument "hello world".
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // With no second word the argument is empty.
            var arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "tap": Frame(true); break;
                // Invariant culture makes "1.5" one and a half seconds whatever the machine's
                // locale.
                case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                // A miss reaches the ball as leaving the screen, the message Unity sends when a
                // renderer stops being visible.
                case "miss": Ball.gameObject.SendMessage("OnBecameInvisible"); break;
                // The argument is a method name on UImanager, called through SendMessage on its
                // object.
                case "ui": UI.gameObject.SendMessage(arg); break;
                case "click": Raise(typeof(MenuEvent), arg, words.Length > 2 ? words[2] : null); break;
                case "menu": Raise(typeof(MenuTestEvent), arg, words.Length > 2 ? words[2] : null); break;
                case "hit":
                    // Only a collider on the current level counts, picked by exact name such as
                    // Coin or Flag, and only if it is enabled and active. The first match wins.
                    var target = Get<LevelsManager>().CurrentLevel.LevelTrans.GetComponentsInChildren<Collider2D>()
                        .FirstOrDefault(c => c.name == arg && c.enabled && c.gameObject.activeInHierarchy);
                    // A name with no usable collider returns this message instead of a status.
                    if (target == null)
                        return "no enabled collider " + arg + " on the current level";
                    // The collider is passed the way a physics trigger contact would pass it.
                    Ball.gameObject.SendMessage("OnTriggerEnter2D", target);
                    break;
                default: return "unknown command: " + line;
            }
            // Every handled command answers with the status after it. Only tap and wait run
            // frames.
            return Status();
        }

        /// <summary>
        /// Reads live values on each call. Active panels are listed before non-empty texts, each in
        /// the order Fill recorded them.
        /// </summary>
        public string Status()
        {
            var game = Get<GameController>();
            var cursor = Get<PunchCursor>();
            var texts = shown.OfType<Text>().Where(t => t.gameObject.activeInHierarchy && t.text != "").Select(t => t.name + ":" + t.text);
            var panels = shown.OfType<GameObject>().Where(g => g.activeInHierarchy).Select(g => g.name);
            return string.Format(CultureInfo.InvariantCulture,
                "menu={0} level={1} current={2} camX={3:F2} cursor={4} angle={5:F1} power={6} coins={7} theme={8} velocity={9} shown=[{10}]",
                Get<MenuHandler>().State, game.LevelScore, Get<LevelsManager>().CurrentLevel.Name, Camera.main.transform.position.x,
                cursor.CurrentState, cursor.PunchDirHolder.eulerAngles.z, cursor.PowerCooficient, PrefsCenter.CoinsCount,
                PrefsCenter.CurrentTheme, Ball.RigidBall.velocity, string.Join(" ", panels.Concat(texts)));
        }

        public T Settings<T>()
        {
            // Takes the first installer field of type T, inherited ones included, so each settings
            // type can be reached only if it appears once.
            return (T)typeof(GameInstaller).GetFields(Fields).First(f => f.FieldType == typeof(T)).GetValue(Installer);
        }

        private static void Raise(Type events, string name, string arg)
        {
            // GetField with no flags finds only public fields, here the static delegates. An
            // unknown name logs an error and raises nothing.
            var field = events.GetField(name);
            if (field == null)
            {
                Debug.LogError("No event " + name);
                return;
            }
            // The one argument word is converted to every parameter type of the delegate's Invoke.
            // For an Action<int>, "5" becomes 5; a parameterless Action gets no arguments.
            var parameters = field.FieldType.GetMethod("Invoke").GetParameters();
            var args = parameters.Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            ((Delegate)field.GetValue(null)).DynamicInvoke(args);
        }

        /// <summary>
        /// Makes each scene object a settings field names, from its type and name: panels and
        /// buttons start hidden.
        /// </summary>
        private object Fill(object settings)
        {
            // Fields of every visibility are walked, the private serialized ones included.
            foreach (var field in settings.GetType().GetFields(Fields))
            {
                object value = null;
                // GameObjects start inactive, so every panel stays hidden until a state shows it.
                if (field.FieldType == typeof(GameObject))
                {
                    var go = new GameObject(field.Name);
                    go.SetActive(false);
                    value = go;
                }
                else if (typeof(Component).IsAssignableFrom(field.FieldType))
                    value = new GameObject(field.Name, field.FieldType).GetComponent(field.FieldType);
                else if (typeof(Object).IsAssignableFrom(field.FieldType))
                    value = Activator.CreateInstance(field.FieldType);
                // Fields of other types, such as floats and strings, keep their values here and
                // are set later through Set.
                if (value == null)
                    continue;
                ((Object)value).name = field.Name;
                field.SetValue(settings, value);
                // Only GameObjects, Texts and fields whose name starts with btn are recorded. A
                // Transform is stored as its GameObject so Status can test it with
                // activeInHierarchy.
                if (value is GameObject || value is Text || field.Name.StartsWith("btn"))
                    shown.Add(value is Transform ? ((Transform)value).gameObject : (Object)value);
            }
            return settings;
        }

        private static void Set(object target, string field, object value)
        {
            // The name must match the private field exactly, or GetField finds nothing.
            target.GetType().GetField(field, Fields).SetValue(target, value);
        }

        private static Transform Child(Transform parent, string name, float x, float y, params Type[] components)
        {
            // Components are added when the object is made. The position is local, so x and y are
            // offsets from the parent.
            var child = new GameObject(name, components).transform;
            child.parent = parent;
            child.localPosition = new Vector3(x, y, 0);
            return child;
        }

        /// <summary>
        /// The tutorial and eight play pieces (8 wide) under "Levels", eight connectors (3 wide)
        /// under "BtwLevels". Edge meshes join at their top outer corners: vertex 0 of the right
        /// one, vertex 1 of the left one. Rises and markers keep a course within the screen's
        /// height, with connectors ending below PointToDown.
        /// </summary>
        private static Dictionary<string, Transform> BuildLevelPrefabs()
        {
            // One unit square with vertices right-top, left-top, right-bottom, left-bottom. Vertex
            // 0 is the top right corner and vertex 1 the top left, the corners where neighbouring
            // edges meet.
            var quad = new Mesh { vertices = new[] { new Vector3(0.5f, 0.5f), new Vector3(-0.5f, 0.5f), new Vector3(0.5f, -0.5f), new Vector3(-0.5f, -0.5f) } };
            var prefabs = new Dictionary<string, Transform>();
            // Nine passes: index 0 is the flat Tutorial, and 1 to 8 are Level1 to Level8, which
            // use playRises[i - 1].
            for (int i = 0; i <= playRises.Length; i++)
            {
                var rise = i == 0 ? 0 : playRises[i - 1];
                var name = i == 0 ? "Tutorial" : "Level" + i;
                // Level3, with rise 1, gets a bottom marker at -2 and a top marker at 4. Level4,
                // with rise -1, gets -3 and 3.
                var level = Piece(name, 8, rise, Math.Min(0, rise) - 2, Math.Max(0, rise) + 3, quad);
                Child(level, "BallPos", 1.5f, 0.3f);
                // The coin is 1.5 above the higher edge at x 4, the middle of the 8-wide piece.
                // Its Value child carries a TextMesh.
                var coin = Child(level, "Coin", 4, Math.Max(0, rise) + 1.5f, typeof(CircleCollider2D));
                Child(coin, "Value", 0, 0, typeof(TextMesh));
                // The flag sits half a unit above the right edge's height, near that end.
                Child(level, "Flag", 6.5f, rise + 0.5f, typeof(BoxCollider2D));
                // Registered by path under Levels. Only play pieces go into the returned
                // dictionary.
                Resources.Add("Levels/" + name, level.gameObject);
                prefabs[name] = level;
            }
            for (int i = 0; i < betweenRises.Length; i++)
            {
                var rise = betweenRises[i];
                // Btw1, with rise 1, gets bottom -1.5 and top 2. Btw6, with rise -2, gets bottom
                // -4.5 and top 1.
                var level = Piece("Btw" + (i + 1), 3, rise, rise > 0 ? -1.5f : Math.Min(0, rise) - 2.5f, Math.Max(0, rise) + 1, quad);
                Resources.Add("BtwLevels/" + level.name, level.gameObject);
            }
            return prefabs;
        }

        private static Transform Piece(string name, float width, float rise, float bottom, float top, Mesh quad)
        {
            var level = new GameObject(name).transform;
            // Starts inactive, so nothing in the piece is active in the hierarchy until the piece
            // itself is activated.
            level.gameObject.SetActive(false);
            // FieldL and FieldR are unit squares centred half a unit in from each end, and FieldR
            // sits rise higher. With width 8 and rise 1, FieldL centres at (0.5, -0.5) with its
            // top at 0, and FieldR centres at (7.5, 0.5) with its top at 1.
            var fields = Child(level, Constants._fieldPartHolder, 0, 0);
            Child(fields, "FieldL", 0.5f, -0.5f, typeof(MeshFilter));
            // The middle part is centred on the width, level with the lower of the two ends.
            Child(fields, "FieldMiddle", width / 2, Math.Min(0, rise) - 0.5f, typeof(MeshFilter));
            Child(fields, "FieldR", width - 0.5f, rise - 0.5f, typeof(MeshFilter));
            // All three parts share the one quad mesh.
            foreach (var mesh in fields.GetComponentsInChildren<MeshFilter>())
                mesh.sharedMesh = quad;
            // Markers for the lowest and highest heights of the piece, centred on its width.
            Child(level, "ButtomObj", width / 2, bottom);
            Child(level, "TopObj", width / 2, top);
            return level;
        }
    }
}
