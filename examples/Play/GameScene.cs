/*
 * Builds the "Game" scene entirely in code, as placeholder geometry and UI wired to the game's
 * scripts. SetLayers names the layers, and Build creates the scene in order: assets (config read
 * from GameConfig.json, paint materials, curves), prefab templates, camera rig, canvas UI, scene
 * objects and managers. Build then fills GameManager and PhasesManager last, once everything they
 * reference exists. The static fields _blank, _prefabs and _canvas are shared state read by the
 * small helpers, so Build sets _blank before any Box call, _prefabs before Level, and _canvas
 * before UI made with a null parent. Register only stores a callback, so nothing is built until
 * that callback runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using nl.DTT.LanguageManager.Managers;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Play
{
    /// <summary>Options of a run, as the game's build settings would hold them.</summary>
    public class Options
    {
        /// <summary>
        /// Copied into InputManager's _ifAlternativeControlls field by Build.
        /// </summary>
        public bool AlternativeControls;
        /// <summary>
        /// When true, IronSourceRewarded gets RewardedType.Interstitial; otherwise it gets
        /// RewardedType.RewardedVideo.
        /// </summary>
        public bool InterstitialRewarded;
        /// <summary>
        /// Stored as jsonUrl on the JsonPathsAndUrls asset that GameManager receives.
        /// </summary>
        public string ConfigUrl;
    }

    /// <summary>
    /// Builds the game scene as the editor's scene would hold it: placeholder geometry (boxes,
    /// blank materials), the assets, prefabs under an inactive holder, every script with its fields
    /// set as the inspector would, and the buttons the scene wires.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// Key under which Register stores the build callback.
        /// </summary>
        public const string Name = "Game";
        /// <summary>
        /// Layers of the invisible drag and click planes; SetLayers names them "DragPlane" and
        /// "ClickPlane".
        /// </summary>
        public const int DragPlaneLayer = 8, ClickPlaneLayer = 9;

        /// <summary>
        /// Each entry matches the name of a GameObject that Build creates, such as the "TapToPlay"
        /// panel, the "LevelView" root or the "BonusTargets" root.
        /// </summary>
        public static readonly string[] Screens =
        {
            "TapToPlay", "TapToNext", "ColorizedOverlay", "NextLevel", "LosePanel", "Continue", "Amazing",
            "LevelView", "BonusTargets", "Hand", "Trajectory", "LevelSelect",
        };

        /// <summary>
        /// Gives names to the five GlobalConstants layers, the two plane layers, and layers 10 and
        /// 11. Build calls it before creating any object.
        /// </summary>
        public static void SetLayers()
        {
            LayerMask.SetLayerName(GlobalConstants.AimLayer, "Aim");
            LayerMask.SetLayerName(GlobalConstants.LevelPartLayer, "LevelPart");
            LayerMask.SetLayerName(GlobalConstants.PredictionLayer, "Prediction");
            LayerMask.SetLayerName(GlobalConstants.CoinLayer, "Coin");
            LayerMask.SetLayerName(GlobalConstants.WallLayer, "Wall");
            LayerMask.SetLayerName(DragPlaneLayer, "DragPlane");
            LayerMask.SetLayerName(ClickPlaneLayer, "ClickPlane");
            LayerMask.SetLayerName(10, "ObjectForColoring");
            LayerMask.SetLayerName(11, "ColorizedObject");
        }

        /// <summary>
        /// One material shared by every Box, created at the start of Build; Box calls made before
        /// that would get whatever value it held.
        /// </summary>
        private static Material _blank;
        /// <summary>
        /// _prefabs is the inactive root for templates, and _canvas is the UI root used by Ui and
        /// Panel when no parent is given.
        /// </summary>
        private static Transform _prefabs, _canvas;

        /// <summary>
        /// Passing false to SetParent keeps local values, so x, y and z become the position
        /// relative to the parent. With no parent, the object sits at the scene root at that world
        /// position.
        /// </summary>
        private static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// Returns a unit cube scaled to size, which keeps the cube's default BoxCollider. Callers
        /// that want only a visual destroy that collider, as Build does for the background and the
        /// green floor.
        /// </summary>
        private static GameObject Box(string name, Transform parent, Vector3 pos, Vector3 size, int layer = 0)
        {
            var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
            go.name = name;
            go.layer = layer;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = pos;
            go.transform.localScale = size;
            go.GetComponent<Renderer>().sharedMaterial = _blank;
            return go;
        }

        /// <summary>
        /// A null parent falls back to _canvas, so UI made before _canvas is set lands at the scene
        /// root. Adding a RectTransform replaces the plain Transform, so anchoredPosition can be
        /// set.
        /// </summary>
        private static RectTransform Ui(string name, Transform parent = null, float x = 0, float y = 0)
        {
            var rect = Obj(name, parent ?? _canvas).AddComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(x, y);
            return rect;
        }

        /// <summary>
        /// Text element placed through Ui, so it follows the same parent fallback.
        /// </summary>
        private static Text Label(string name, Transform parent, string text = "")
        {
            var label = Ui(name, parent).gameObject.AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// The child label is named name + "Label", and its text defaults to the button name. For
        /// example, MakeButton("TapToNextButton", ..., key: "tap_to_next") shows "TapToNextButton"
        /// and carries a TranslatedText with _key "tap_to_next".
        /// </summary>
        private static Button MakeButton(string name, Transform parent, string text = null, string key = null)
        {
            var button = Ui(name, parent).gameObject.AddComponent<Button>();
            var label = Label(name + "Label", button.transform, text ?? name);
            if (key != null) label.gameObject.AddComponent<TranslatedText>().Set("_key", key);
            return button;
        }

        /// <summary>A holder with an Activatable whose shown object is a child named as given.</summary>
        private static Activatable Panel(string name, Transform parent, out Transform content, bool shown = false)
        {
            // Holder "<name>Holder" keeps the Activatable. The visible child gets an Animatable
            // and Animator and starts active only when shown is true. _disableTime 0.5 is passed
            // to the Activatable, and content is that child, where callers place the panel's
            // elements.
            var holder = Obj(name + "Holder", parent ?? _canvas).AddComponent<Activatable>();
            var panel = Ui(name, holder.transform);
            var animatable = panel.gameObject.AddComponent<Animatable>().Set("_animator", panel.gameObject.AddComponent<Animator>());
            panel.gameObject.SetActive(shown);
            holder.Set("_animatable", animatable).Set("_disableTime", 0.5f);
            content = panel;
            return holder;
        }

        /// <summary>
        /// Wraps the given Activatables in one ActivatablesGroup under the canvas; every call in
        /// Build passes a single member.
        /// </summary>
        private static ActivatablesGroup Group(string name, params Activatable[] members) =>
            Obj(name, _canvas).AddComponent<ActivatablesGroup>().Set("_activatables", members);

        /// <summary>
        /// The clip carries only a name and a length, with no curves.
        /// </summary>
        private static Animation Anim(GameObject go, string clip, float length)
        {
            var animation = go.AddComponent<Animation>();
            animation.clip = new AnimationClip { name = clip, length = length };
            return animation;
        }

        /// <summary>
        /// Ease-in-out curve from (0, 0) to (1, 1), used for most slides, turns and flights in the
        /// scene.
        /// </summary>
        private static AnimationCurve Ease() => AnimationCurve.EaseInOut(0, 0, 1, 1);

        /// <summary>
        /// The lambda captures options, so Build runs with them only when the registered callback
        /// is invoked.
        /// </summary>
        public static void Register(Options options) => UnityEngine.SceneManagement.SceneManager.Register(Name, () => Build(options));

        /// <summary>
        /// Objects that later components reference are created first; the chained Set calls then
        /// fill the named fields on each component and return it, so one statement can set several
        /// fields.
        /// </summary>
        private static void Build(Options options)
        {
            // Layers are named before any object is placed on one.
            SetLayers();
            // Must come before the first Box call, since Box assigns _blank to every cube.
            _blank = new Material(Shader.Find("Standard")) { name = "Blank" };

            // Assets.
            var config = JsonUtility.FromJson<GameConfig>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameConfig.json")));
            // config is parsed with JsonUtility from GameConfig.json in the application's base
            // directory; File.ReadAllText throws if that file is missing, so the build stops
            // there. The parsed result becomes defaultGameDefaultConfig.
            var defaults = ScriptableObject.CreateInstance<GameConfigDefaultValues>()
                .Set("_uncolorizedAlternativeColor", Color.gray).Set("_loadFromInternet", true)
                .Set("defaultGameDefaultConfig", config);
            // Config name, URL and save path that GameManager gets as pathsAndUrls.
            var paths = ScriptableObject.CreateInstance<JsonPathsAndUrls>();
            paths.configName = "GameConfig";
            paths.jsonUrl = options.ConfigUrl;
            paths.jsonSavePath = "GameConfig";
            var materials = new List<MaterialSettings>();
            // The index i becomes each material's _id, so "red" gets 0 and "yellow" gets 3, and
            // the colour name serves as both _sysName and _title.
            var palette = new[] { ("red", Color.red), ("green", Color.green), ("blue", Color.blue), ("yellow", Color.yellow) };
            for (int i = 0; i < palette.Length; i++)
            {
                var material = new Material(Shader.Find("Paint")) { name = palette[i].Item1, color = palette[i].Item2 };
                materials.Add(new MaterialSettings().Set("_sysName", palette[i].Item1).Set("_title", palette[i].Item1).Set("_id", i).Set("_material", material));
            }
            var materialsLib = ScriptableObject.CreateInstance<MaterialsLib>().Set("_lib", materials);
            // The flashing curve starts at 1, dips to 0.3 at the halfway point and returns to 1.
            var curves = ScriptableObject.CreateInstance<AnimationCurvesSet>()
                .Set("_flashing", new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0.3f), new Keyframe(1, 1)))
                .Set("_bounce", Ease()).Set("_rotateWithInertia", Ease());
            // Spring power grows linearly from 0 to 1.
            var spring = ScriptableObject.CreateInstance<SpringConfiguration>().Set("_springPower", AnimationCurve.Linear(0, 0, 1, 1));

            // Prefabs: templates under an inactive holder, so they get no messages until cloned.
            _prefabs = Obj("Prefabs").transform;
            _prefabs.gameObject.SetActive(false);
            // Capsule template that GameLevelObject clones; its CapsuleAnimator plays a 0.3-second
            // "Shake" clip.
            var capsule = Obj("Capsule", _prefabs).AddComponent<ObjectSequenceRotator>();
            capsule.gameObject.AddComponent<CapsuleAnimator>().Set("_animation", Anim(capsule.gameObject, "Shake", 0.3f));

            // Paint ball template with a 0.15-radius trigger collider. The kinematic Rigidbody
            // lets code move it while still raising trigger events.
            var ball = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            ball.name = "PaintBall";
            ball.transform.SetParent(_prefabs, false);
            ball.GetComponent<SphereCollider>().radius = 0.15f;
            ball.GetComponent<SphereCollider>().isTrigger = true;
            ball.AddComponent<Rigidbody>().isKinematic = true;
            // The drops effect is a child of the ball and holds a single particle system.
            var drops = Obj("Drops", ball.transform).AddComponent<DropsEffect>();
            drops.Set("_systems", new[] { drops.gameObject.AddComponent<ParticleSystem>() });
            // This Projectile template goes to GameManager both as _toInstantiate and as the
            // source of the _current clone.
            var projectile = ball.AddComponent<Projectile>().Set("_renderer", ball.GetComponent<Renderer>())
                .Set("_dropsEffect", drops).Set("_animation", Anim(ball, "Idle", 1f));

            // Coin template on the Coin layer, with a 0.3-radius solid (non-trigger) collider;
            // GameManager and BonusLevel both receive it as _coinToSpawn.
            var coinObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            coinObject.name = "Coin";
            coinObject.layer = GlobalConstants.CoinLayer;
            coinObject.transform.SetParent(_prefabs, false);
            coinObject.GetComponent<SphereCollider>().radius = 0.3f;
            var coin = coinObject.AddComponent<Coin>();

            // One wall per BlockWallType value 0 to 2, and widths[i] picks the width, so type 2 is
            // 2.2 wide.
            var walls = new WallBlock[3];
            float[] widths = { 0.8f, 1.4f, 2.2f };
            for (int i = 0; i < walls.Length; i++)
            {
                // Centred at y 1.2 with height 2.8, each wall spans y -0.2 to 2.6. Its name uses
                // the enum's text for i.
                var wall = Box("Wall" + (BlockWallType)i, _prefabs, new Vector3(0, 1.2f, 0), new Vector3(widths[i], 2.8f, 0.3f), GlobalConstants.WallLayer);
                walls[i] = wall.AddComponent<WallBlock>().Set("_type", (BlockWallType)i).Set("_animation", Anim(wall, "Block", 0.5f));
            }
            // WallsData holds the three wall templates and is shared by both orbits.
            var wallsData = ScriptableObject.CreateInstance<WallsData>().Set("_blocks", walls);
            var prefabsLib = ScriptableObject.CreateInstance<PrefabsLib>()
                .Set("_colorizeActor", Obj("ColorizeActor", _prefabs).AddComponent<ColorizeActor>());

            // Each tuple is a part id and its tier count; the tutorial set goes into
            // _tutorialSets, the other two into _sets.
            var tutorial = Level("Tutorial", true, ("t0", 2), ("t1", 3));
            var tower = Level("Tower", false, ("a0", 3), ("a1", 2), ("a2", 3));
            var pyramid = Level("Pyramid", false, ("b0", 2), ("b1", 3));
            var levels = ScriptableObject.CreateInstance<LevelsLib>()
                .Set("_tutorialSets", new[] { tutorial }).Set("_sets", new[] { tower, pyramid });

            // Language manager first, so translated texts find it loaded.
            Obj("LanguageManager").AddComponent<LanguageManager>().Set("_translations", new List<Translation>
            {
                new Translation { key = "tap_to_play", text = "Tap to play" },
                new Translation { key = "tap_to_next", text = "Tap to continue" },
                new Translation { key = "amazing", text = "Amazing!" },
            });

            // The managers wake first, as the project's script execution order has them.
            var game = Obj("GameManager").AddComponent<GameManager>();
            // Both managers are created here but filled only at the end of Build, once the objects
            // they reference exist.
            var phases = Obj("PhasesManager").AddComponent<PhasesManager>();

            // Camera rig: turns front for play and back for the level view.
            var rig = Obj("CameraRig");
            // Turns the rig using the Ease curve; CameraRotator drives it together with the
            // background's UV scroller.
            var rotation = rig.AddComponent<RotationTranslator>().Set("_animationCurve", Ease());
            // The camera sits 15 units behind the origin and 1.5 up, looking along +z towards the
            // level.
            var cameraObject = Obj("Main Camera", rig.transform, 0, 1.5f, -15f);
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<Camera>();
            var blur = cameraObject.AddComponent<BlurOptimized>();
            // An 80 by 60 backdrop at z 40, a child of the rig so it turns with the camera. Its
            // collider is destroyed so it takes no hits; Object.Destroy removes it at the end of
            // the frame.
            var background = Box("Background", rig.transform, new Vector3(0, 1.5f, 40), new Vector3(80, 60, 0.1f));
            UnityEngine.Object.Destroy(background.GetComponent<Collider>());
            var uv = background.AddComponent<UvTranslator>().Set("_animationCurve", Ease()).Set("_renderer", background.GetComponent<MeshRenderer>());
            var cameraRotator = Obj("CameraRotator").AddComponent<CameraRotator>().Set("_uvTranslator", uv).Set("_rotationTranslator", rotation);

            // UI.
            _canvas = Ui("Canvas");
            // From here on, UI made with a null parent goes under this canvas.
            var canvas = _canvas.gameObject.AddComponent<Canvas>();
            // Created under the canvas, then moved into the TapToPlay content at the next steps,
            // because the panel does not exist yet.
            var tapToPlay = MakeButton("TapToPlayButton", null, key: "tap_to_play");
            // This is the only top-level panel created shown, so the tap-to-play screen is visible
            // at start.
            var tapToPlayPanel = Panel("TapToPlay", null, out var tapToPlayContent, true);
            tapToPlay.transform.SetParent(tapToPlayContent, false);
            var levelStart = Group("LevelStartGroup", tapToPlayPanel);
            // The level number label doubles as the LevelNumberView's text, so its Text is looked
            // up on the same object.
            var levelNumber = Label("LevelNumber", tapToPlayContent).gameObject.AddComponent<LevelNumberView>();
            levelNumber.Set("_text", levelNumber.GetComponent<Text>());

            var tapToNextPanel = Panel("TapToNext", null, out var tapToNextContent);
            var tapToNext = MakeButton("TapToNextButton", tapToNextContent, key: "tap_to_next");
            var tapToNextGroup = Group("TapToNextGroup", tapToNextPanel);

            var overlayPanel = Panel("ColorizedOverlay", null, out var overlayContent);
            var overlayButton = MakeButton("ColorizedOverlayButton", overlayContent);
            var overlayGroup = Group("ColorizedOverlayGroup", overlayPanel);
            // Tapping the overlay hides its own group.
            overlayButton.onClick.AddListener(overlayGroup.Disable);

            var nextLevelPanel = Panel("NextLevel", null, out var nextLevelContent);
            var nextLevel = MakeButton("NextLevelButton", nextLevelContent);
            var nextLevelGroup = Group("NextLevelGroup", nextLevelPanel);
            // Tapping the next-level button hides its own group before any other listener.
            nextLevel.onClick.AddListener(nextLevelGroup.Disable);

            // Counter anchored at (400, 900) on the canvas.
            var coinsCounter = Ui("Coins", null, 400, 900);
            var coinsText = Label("CoinsText", coinsCounter);
            var coinsView = coinsCounter.gameObject.AddComponent<CoinsCountView>().Set("_coinsCount", coinsText).Set("_pulse", Anim(coinsCounter.gameObject, "Pulse", 0.3f));
            // UI coin template under the inactive prefabs root. CoinsUiSpawner clones it in the
            // spawn zone at the canvas origin and flies it to the counter along Ease.
            var uiCoin = Ui("UiCoin", _prefabs);
            uiCoin.gameObject.AddComponent<Image>();
            Obj("CoinsUiSpawner").AddComponent<CoinsUiSpawner>().Set("_coinsSpawnZone", Ui("CoinsSpawnZone", null, 0, 0))
                .Set("_toInstantiate", uiCoin).Set("_canvas", canvas).Set("_targetRect", coinsCounter).Set("_animationCurve", Ease());

            // The part counter, scenario and difficulty labels are bare Text elements that
            // GameManager writes to.
            var partCounterText = Label("PartCounter", _canvas);
            var seqCounter = Label("Scenario", _canvas);
            var difficultyText = Label("Difficulty", _canvas);

            var progressHolder = Panel("Progress", null, out var progressRoot);
            var icon = Ui("Icon", progressRoot).gameObject.AddComponent<LevelIcon>();
            // The icon swaps between three named sprites: on, off and current.
            icon.Set("_image", icon.gameObject.AddComponent<Image>()).Set("_on", new Sprite { name = "on" })
                .Set("_off", new Sprite { name = "off" }).Set("_current", new Sprite { name = "current" });
            // The single icon acts as the template the list repeats under progressRoot.
            var icons = new MultipleSimilarLevelIcons().Set("_items", new List<LevelIcon> { icon }).Set("_rootTransform", progressRoot);
            var currentLevelText = Label("CurrentLevel", _canvas);
            var nextLevelText = Label("NextLevelNumber", _canvas);
            var levelProgress = Obj("LevelProgressView", _canvas).AddComponent<LevelProgressView>()
                .Set("_currentLevel", currentLevelText).Set("_nextLevel", nextLevelText).Set("_root", progressRoot)
                .Set("_similarLevelIcons", icons).Set("_activatable", progressHolder);

            var ballsHolder = Panel("Balls", null, out var ballsContent);
            var inc = Ui("Ball", ballsContent);
            // The slider's rect, its target and the root of the "Ball" increment marks are all the
            // same content rect.
            var countSlider = ballsContent.gameObject.AddComponent<CountSlider>()
                .Set("_slider", ballsContent.gameObject.AddComponent<Slider>()).Set("_sliderRect", (RectTransform)ballsContent)
                .Set("_incs", new MultipleSimilarRectTransforms().Set("_items", new List<RectTransform> { inc }).Set("_rootTransform", ballsContent))
                .Set("_target", (RectTransform)ballsContent).Set("_animation", Anim(ballsContent.gameObject, "Show", 0.3f));

            var amazingPanel = Panel("Amazing", null, out var amazingContent);
            Label("AmazingText", amazingContent).gameObject.AddComponent<TranslatedText>().Set("_key", "amazing");
            // The dialog shows its text container through the Amazing panel's Activatable.
            var amazing = Obj("AmazingDialog", _canvas).AddComponent<AmazingDialog>().Set("_amazingTextContainer", amazingContent.gameObject)
                .Set("_activatable", amazingPanel);

            // Lose window: buyout, continue, restart and the timer inside it.
            var loseWindow = Ui("LoseWindow");
            // The lose panel starts hidden, while its timer/buyout and restart sub-panels start
            // shown, so both appear once the lose panel opens.
            var losePanel = Panel("LosePanel", loseWindow, out var loseContent);
            var timerPanel = Panel("TimerAndBuyout", loseContent, out var timerContent, true);
            var buyout = MakeButton("BuyoutButton", timerContent);
            var price = Label("Price", timerContent);
            var restartPanel = Panel("RestartPanel", loseContent, out var restartContent, true);
            var restart = MakeButton("RestartButton", restartContent);
            var continueDiv = Ui("Continue", loseContent);
            var continueButton = MakeButton("ContinueButton", continueDiv);
            // Each ElementsForHide wrapper exposes one sub-panel's Activatable to the lose screen;
            // the buyout price is shown in the "Price" label.
            var lose = loseWindow.gameObject.AddComponent<LoseScreen>().Set("_buyoutButton", buyout).Set("_coinsCount", price)
                .Set("_timerAndBuyoutElements", Obj("TimerAndBuyoutElements", loseWindow).AddComponent<ElementsForHide>().Set("_activatable", timerPanel))
                .Set("_restartElement", Obj("RestartElement", loseWindow).AddComponent<ElementsForHide>().Set("_activatable", restartPanel))
                .Set("_loseActivatable", losePanel).Set("_continueDiv", continueDiv);
            var timerObject = Ui("Timer", timerContent);
            // The timer refers back to the lose screen made just above, so LoseScreen must exist
            // first.
            var timer = timerObject.gameObject.AddComponent<TimerCircle>().Set("_image", timerObject.gameObject.AddComponent<Image>())
                .Set("_text", Label("TimerText", timerObject)).Set("_loseScreen", lose);

            // Settings: trajectory, green background, palette, animation speed.
            var trajectoryToggle = Ui("TrajectoryToggle").gameObject.AddComponent<Toggle>();
            // A flat 20 by 20 floor 1.5 below the origin, with no collider. The green toggle
            // drives its renderer through OnToggleChanged.
            var green = Box("Green", null, new Vector3(0, -1.5f, 5), new Vector3(20, 0.1f, 20));
            UnityEngine.Object.Destroy(green.GetComponent<Collider>());
            var greenToggle = Ui("GreenToggle").gameObject.AddComponent<Toggle>();
            greenToggle.gameObject.AddComponent<OnToggleChanged>().Set("_toggle", greenToggle).Set("_renderer", green.GetComponent<Renderer>());
            // Colour toggle template under the prefabs root; ColorsPanel clones it per colour into
            // one ToggleGroup.
            var colorToggle = Ui("ColorToggle", _prefabs).gameObject.AddComponent<ColorToggle>();
            var toggleComponent = colorToggle.gameObject.AddComponent<Toggle>();
            // The toggle's target graphic is the button's own image, and a "Selected" child image
            // marks the toggled state.
            toggleComponent.image = colorToggle.gameObject.AddComponent<Image>();
            colorToggle.Set("_toggle", toggleComponent).Set("_toggledImage", Ui("Selected", colorToggle.transform).gameObject.AddComponent<Image>());
            var paletteObject = Ui("Palette");
            var palettePanel = paletteObject.gameObject.AddComponent<ColorsPanel>().Set("_toInstantiate", colorToggle)
                .Set("_toggleGroup", paletteObject.gameObject.AddComponent<ToggleGroup>());
            // The speed slider runs from its default minimum of 0 up to 2.
            var speedSlider = Ui("SpeedSlider").gameObject.AddComponent<Slider>();
            speedSlider.maxValue = 2;
            var character = Obj("Character").AddComponent<Animator>();
            var speedLabel = Label("SpeedLabel", _canvas);
            var speed = speedSlider.gameObject.AddComponent<TestAnimationSlider>().Set("_slider", speedSlider).Set("_debugSpeed", speedLabel).Set("_animator", character);
            // The new value is dropped; TestAnimationSlider reads it from its own _slider
            // reference.
            speedSlider.onValueChanged.AddListener(_ => speed.OnValueChanged());

            // Bonus meter.
            var bonusButton = MakeButton("BonusButton", _canvas);
            // The bonus background starts inactive and is handed to BonusLevel as _bg.
            var bonusBackground = Ui("BonusBackground");
            bonusBackground.gameObject.SetActive(false);
            var bonus = Ui("BonusMeter").gameObject.AddComponent<BonusLevel>().Set("_coinToSpawn", coin)
                .Set("_slider", Ui("BonusSlider").gameObject.AddComponent<Slider>()).Set("_button", bonusButton).Set("_bg", bonusBackground);

            // Level select, and the debug buttons the scene wires.
            var selectButton = MakeButton("LevelSelectButton", _prefabs);
            // C# evaluates the chain left to right, so the GetComponentInChildren lookup runs
            // before the Description label is added. _label is therefore the button's own label,
            // found even though the template sits under an inactive root.
            selectButton.gameObject.AddComponent<LevelSelectButton>().Set("_button", selectButton)
                .Set("_label", selectButton.GetComponentInChildren<Text>(true)).Set("_descr", Label("Description", selectButton.transform));
            var levelSelect = Ui("LevelSelect");
            levelSelect.gameObject.AddComponent<LevelSelectManager>().Set("_levelSelectButtonToInstantiate", selectButton.GetComponent<LevelSelectButton>())
                .Set("_parent", levelSelect);
            // Hidden at start; the OpenLevelSelect button flips its active state on each tap.
            levelSelect.gameObject.SetActive(false);
            MakeButton("OpenLevelSelect", _canvas).onClick.AddListener(() => levelSelect.gameObject.SetActive(!levelSelect.gameObject.activeSelf));

            // Managers.
            var springRoot = Obj("Spring", null, 0, -0.2f, -10.96f);
            // The spring root is tilted 60 degrees back at (0, -0.2, -10.96), the same point as
            // ProjectileSpawn below.
            springRoot.transform.localRotation = Quaternion.Euler(-60, 0, 0);
            var springMesh = Obj("SpringMesh", springRoot.transform).AddComponent<SkinnedMeshRenderer>();
            // The drag plane's renderer is off but its collider stays, so only hits on the
            // DragPlane layer reach it. The same holds for the upright 30 by 30 click plane at y
            // 1.2.
            var dragPlane = Box("DragPlane", springRoot.transform, Vector3.zero, new Vector3(50, 0.01f, 50), DragPlaneLayer);
            dragPlane.GetComponent<Renderer>().enabled = false;
            var clickPlane = Box("ClickPlane", null, new Vector3(0, 1.2f, 0), new Vector3(30, 30, 0.01f), ClickPlaneLayer);
            clickPlane.GetComponent<Renderer>().enabled = false;
            var handle = Obj("Handle", springRoot.transform);
            // All spring points (handle, sphere, range ends, hidden target, root corrector) are
            // children of the tilted spring root, so they share its frame.
            var input = Obj("InputManager").AddComponent<InputManager>().Set("_springConfiguration", spring)
                .Set("_draggable", handle.transform).Set("_sphere", Obj("Sphere", springRoot.transform).transform)
                .Set("_maxRange", Obj("MaxRange", springRoot.transform).transform).Set("_minRange", Obj("MinRange", springRoot.transform).transform)
                .Set("_hidedTarget", Obj("Hided", springRoot.transform, 0, 0, 3).transform).Set("_springRootCorrector", Obj("SpringRoot", springRoot.transform).transform)
                .Set("_renderer", springMesh).Set("_animationCurve", Ease()).Set("_ifAlternativeControlls", options.AlternativeControls)
                .Set("_toggle", trajectoryToggle);

            var orbits = Obj("Orbits", null).AddComponent<OrbitsController>();
            // Two orbits at radii 3.5 and 2.4 draw from the same wall templates.
            orbits.Set("_bigOrbit", Orbit("BigOrbit", orbits.transform, 3.5f, wallsData)).Set("_smallOrbit", Orbit("SmallOrbit", orbits.transform, 2.4f, wallsData));

            // The capsule slides in from x 8 and out to x -8; the flash position is 3 units
            // towards the camera.
            var levelObject = Obj("GameLevelObject").AddComponent<GameLevelObject>()
                .Set("_startCapsulePosition", Obj("CapsuleStart", null, 8, 0, 0).transform).Set("_gameCapsulePosition", Obj("CapsuleGame").transform)
                .Set("_endCapsulePosition", Obj("CapsuleEnd", null, -8, 0, 0).transform).Set("_flashPosition", Obj("CapsuleFlash", null, 0, 0, -3).transform)
                .Set("_slideToGameView", Ease()).Set("_slideFromGameView", Ease()).Set("_capsuleRotationToInstantiate", capsule)
                .Set("_wallBlockOrbit", orbits);

            // Turned 180 degrees about y, so the level view faces the rig when it turns around.
            var viewRoot = Obj("LevelView", null, 0, 0, 6);
            viewRoot.transform.localRotation = Quaternion.Euler(0, 180, 0);
            // The view hides 10 units down and moves 2 units closer (z 6 to 4) when flashed.
            var translator = Obj("LevelViewTranslator").AddComponent<ObjectTranslator>().Set("_show", Ease()).Set("_hide", Ease())
                .Set("_hided", Obj("LevelViewHided", null, 0, -10, 6).transform).Set("_base", Obj("LevelViewBase", null, 0, 0, 6).transform)
                .Set("_baseFlashed", Obj("LevelViewFlashed", null, 0, 0, 4).transform);
            // This field name has no leading underscore, unlike the others.
            Obj("LevelViewManager").AddComponent<LevelViewManager>().Set("translator", translator).Set("_levelViewRoot", viewRoot.transform);

            // Targets fills bonusRoot through its out parameter as an argument of the first Set.
            // Because C# evaluates that argument first, bonusRoot is assigned before the later
            // _movableRoot Set reads it.
            Obj("BonusLevelAims").AddComponent<BonusLevelAims>().Set("_containers", Targets(out var bonusRoot))
                .Set("_startPosition", Obj("BonusStart").transform).Set("_pregamePosition", Obj("BonusPregame", null, 0, -10, 0).transform)
                .Set("_postgamePosition", Obj("BonusPostgame", null, 0, 10, 0).transform).Set("_animationCurve", Ease())
                .Set("_movableRoot", bonusRoot).Set("_blut", Obj("Blut"));

            var hand = Ui("Hand");
            hand.gameObject.AddComponent<HelpHandMover>().Set("_handPointer", Ui("Pointer", hand));
            var trajectory = Obj("Trajectory");
            // One sphere with no collider serves as the trajectory's dot renderer.
            var dot = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            dot.transform.SetParent(trajectory.transform, false);
            UnityEngine.Object.Destroy(dot.GetComponent<Collider>());
            // Linear(0, 0, 1, 0) gives a flat curve that stays at 0.
            trajectory.AddComponent<SpheresDrawer>().Set("_spheresRenderers", new List<Renderer> { dot.GetComponent<Renderer>() })
                .Set("_aim", Obj("Aim", trajectory.transform).transform).Set("_animationCurve", AnimationCurve.Linear(0, 0, 1, 0));
            Obj("TutorialManager").AddComponent<TutorialManager>().Set("_hand", hand).Set("_trajectory", trajectory.transform);

            // Texts and images are split into dark and light lists. Their starting colours are set
            // just below: white for the two level labels, black for the coin, part-counter and
            // speed labels.
            var colors = Obj("ColorsManager").AddComponent<ColorsManager>()
                .Set("_darkTexts", new[] { coinsText, partCounterText, speedLabel }).Set("_lightTexts", new[] { currentLevelText, nextLevelText, levelNumber.GetComponent<Text>() })
                .Set("_lightImages", new[] { uiCoin.GetComponent<Image>() }).Set("_levelProgressView", levelProgress);
            currentLevelText.color = nextLevelText.color = Color.white;
            coinsText.color = partCounterText.color = speedLabel.color = Color.black;

            var sphereDrawer = Obj("SphereDrawer", null, 0, 1.2f, 0).AddComponent<SphereDrawer>();
            // Scaled to 6 and centred 1.2 up, the height of the walls and the click plane.
            sphereDrawer.transform.localScale = Vector3.one * 6;

            var ads = Obj("Ads");
            // One init manager with rewarded, banner and interstitial enabled, shared by the
            // banner and interstitial managers on the same object.
            var init = ads.AddComponent<IronSourceInitManager>().Set("_rewardedVideo", true).Set("_banner", true).Set("_interstitial", true);
            ads.AddComponent<IronSourceBannersManager>().Set("_ironSourceInitManager", init);
            ads.AddComponent<IronSourceInterstitialManager>().Set("_ironSourceInitManager", init);
            ads.AddComponent<IronSourceRewarded>().Set("_rewardedType", options.InterstitialRewarded ? RewardedType.Interstitial : RewardedType.RewardedVideo);
            ads.AddComponent<UnityAdsInitManager>();
            var analytics = Obj("Analytics");
            analytics.AddComponent<AnalyticsInitializerDev2dev>();
            analytics.AddComponent<AnalyticsInitializerAppsflyer>();

            // Matches the spring root position, so balls appear at the launcher.
            var spawnPoint = Obj("ProjectileSpawn", null, 0, -0.2f, -10.96f).transform;
            // _current is a clone made now at the spawn point. As a root object it takes the
            // template's own active state rather than the inactive prefabs root's. _curveY rises
            // from 0 with slope 2 to 0.5 at the halfway point and falls back with slope -2;
            // _curveSpeedFade runs linearly from 0 to 4 over 0 to 4.
            game.Set("_set", curves).Set("_prefabsLib", prefabsLib).Set("_defaultValues", defaults).Set("_loseWindow", lose)
                .Set("_timerCircle", timer).Set("pathsAndUrls", paths).Set("_blurOptimized", blur).Set("_trajectoryToggle", trajectoryToggle)
                .Set("_orbitsController", orbits).Set("_rotationSequence", new RotationSequence()).Set("_difficultyWallText", difficultyText).Set("_amazingDialog", amazing)
                .Set("_tapToNext", tapToNext).Set("_tapToNextPartActivatables", tapToNextGroup)
                .Set("_confetti", Obj("Confetti").AddComponent<ParticleSystem>()).Set("_simpleColorsPanel", palettePanel).Set("_lib", materialsLib)
                .Set("_seqCounter", seqCounter).Set("_toInstantiate", projectile).Set("_positionToInstantiateProjectile", spawnPoint)
                .Set("_current", UnityEngine.Object.Instantiate(projectile, spawnPoint.position, Quaternion.identity))
                .Set("_debugTarget", Obj("DebugTarget").transform).Set("_bezierCurve", Obj("Bezier").AddComponent<BezierCurve>())
                .Set("_scaleCurve", Ease()).Set("_speedCurve", Ease())
                .Set("_curveY", new AnimationCurve(new Keyframe(0, 0, 0, 2), new Keyframe(0.5f, 0.5f), new Keyframe(1, 0, -2, 0)))
                .Set("_curveSpeedFade", AnimationCurve.Linear(0, 0, 4, 4)).Set("_missTarget", Obj("MissTarget", null, 0, 0, 2.5f).transform)
                .Set("_projectilesCountActivatable", ballsHolder).Set("_partCounterText", partCounterText).Set("_coinsView", coinsView)
                .Set("_projectilesCountSlider", countSlider).Set("_coinToSpawn", coin);
            // The next-level button triggers PhasesManager, while the next-level and overlay
            // groups are the activatables it shows when a level is colourized.
            phases.Set("_cameraRotator", cameraRotator).Set("_levelsLib", levels).Set("_tapToNextOnColorized", nextLevel).Set("_tapToPlay", tapToPlay)
                .Set("_view", levelNumber).Set("levelView", levelProgress).Set("_activatablesOnColorized", nextLevelGroup)
                .Set("_activatablesTapToPlayOnColorized", overlayGroup).Set("_levelStartActivatables", levelStart);
            // Lose-screen buttons call straight into GameManager, which is wired at this point.
            restart.onClick.AddListener(game.LevelRestartButton);
            continueButton.onClick.AddListener(game.ContinueButton);

            var showColorized = Obj("ShowFullColorized").AddComponent<ShowFullColorized>();
            // Debug buttons are placed on the canvas, each bound to a single manager method.
            MakeButton("ClearProgress", _canvas).onClick.AddListener(game.ClearAllProgress);
            MakeButton("Restart", _canvas).onClick.AddListener(game.RestartGame);
            MakeButton("Add50Levels", _canvas).onClick.AddListener(phases.Add50Levels);
            MakeButton("DeleteSequence", _canvas).onClick.AddListener(phases.DeleteSeq);
            MakeButton("SwitchStyle", _canvas).onClick.AddListener(colors.SwitchAlterStyle);
            MakeButton("ShowColorized", _canvas).onClick.AddListener(showColorized.ShowFullyColorizedAfterWin);
        }

        /// <summary>A part of stacked tiers with gaps between them, each a colourable side on the
        /// LevelPart layer.</summary>
        private static LevelPartObject Part(string id, int tiers, Transform parent, float x = 0)
        {
            // x shifts the part sideways within its parent, as Level does when laying out the
            // view.
            var part = Obj(id, parent, x).AddComponent<LevelPartObject>();
            var sides = new List<ColorizableSide>();
            for (int i = 0; i < tiers; i++)
            {
                // Tier i sits at y 0.3 + i with height 0.6, leaving a 0.4 gap, and narrows by 0.2
                // per tier. Three tiers give widths 1.6, 1.4 and 1.2 at heights 0.3, 1.3 and 2.3.
                var box = Box(id + "_side" + i, part.transform, new Vector3(0, 0.3f + i, 0), new Vector3(1.6f - 0.2f * i, 0.6f, 1.6f - 0.2f * i), GlobalConstants.LevelPartLayer);
                sides.Add(box.AddComponent<ColorizableSide>().Set("_renderers", new Renderer[] { box.GetComponent<Renderer>() })
                    .Set("_colliders", new Collider[] { box.GetComponent<Collider>() }));
            }
            // Each side holds its own box's renderer and collider.
            return part.Set("_stringId", id).Set("_sides", sides);
        }

        /// <summary>
        /// Each part is built twice: a template under _prefabs for _objectsToColorize, and a copy
        /// laid out in the level view.
        /// </summary>
        private static LevelSet Level(string name, bool tutorial, params (string id, int tiers)[] parts)
        {
            var view = Obj(name + "View", _prefabs).AddComponent<LevelView>();
            var viewParts = new List<LevelPartObject>();
            var prefabs = new List<LevelPartObject>();
            for (int i = 0; i < parts.Length; i++)
            {
                prefabs.Add(Part(parts[i].id, parts[i].tiers, _prefabs));
                // Parts are centred around x 0 with a spacing of 2.5. Three parts land at -2.5, 0
                // and 2.5, and two at -1.25 and 1.25.
                viewParts.Add(Part(parts[i].id, parts[i].tiers, view.transform, (i - (parts.Length - 1) / 2f) * 2.5f));
            }
            // An 8 by 3 ground slab just below the parts; its MeshRenderer goes to the view.
            view.Set("_partObjects", viewParts).Set("_ground", Box("Ground", view.transform, new Vector3(0, -0.05f, 0), new Vector3(8, 0.1f, 3)).GetComponent<MeshRenderer>());
            var set = ScriptableObject.CreateInstance<LevelSet>();
            set.name = name;
            return set.Set("_sysName", name).Set("_levelView", view).Set("_objectsToColorize", prefabs).Set("_isTutorial", tutorial)
                .Set("_customSequence", new RotationSequence());
        }

        /// <summary>
        /// Builds the hierarchy orbit, then Root, then Rotor, then WallRoot. The single rotor is
        /// the template the MultipleSimilarRotors list repeats under root, and the orbit's own
        /// ObjectSequenceRotator turns it.
        /// </summary>
        private static WallBlockOrbit Orbit(string name, Transform parent, float range, WallsData walls)
        {
            var orbit = Obj(name, parent);
            var root = Obj(name + "Root", orbit.transform);
            var rotor = Obj("Rotor", root.transform).AddComponent<WallRotor>();
            rotor.Set("_rotorWallRoot", Obj("WallRoot", rotor.transform).transform);
            return orbit.AddComponent<WallBlockOrbit>().Set("_range", range).Set("_rotator", orbit.AddComponent<ObjectSequenceRotator>())
                .Set("_wallsProvider", walls).Set("_rotors", new MultipleSimilarRotors().Set("_items", new List<WallRotor> { rotor }).Set("_rootTransform", root.transform));
        }

        /// <summary>Three bonus targets, each with three score rings on the Aim layer, the centre
        /// ring in front.</summary>
        private static AimStaticContainer[] Targets(out Transform movableRoot)
        {
            movableRoot = Obj("BonusTargets").transform;
            var containers = new AimStaticContainer[3];
            for (int i = 0; i < containers.Length; i++)
            {
                // Targets are spaced 2.5 apart towards negative x (0, -2.5 and -5) at height 1.9.
                var container = Obj("Target" + i, movableRoot, -i * 2.5f, 1.9f, 0);
                var movable = Obj("Movable", container.transform);
                var scalable = Obj("Scalable", movable.transform);
                var aimRoot = Obj("AimRoot", scalable.transform);
                var fields = new ScoreField[3];
                for (int ring = 0; ring < fields.Length; ring++)
                {
                    // Ring sizes are 0.5, 1.25 and 2.0, at z 0, 0.1 and 0.2. The smallest ring is
                    // nearest the camera, and its index is the score slot it reads from config.
                    float size = 0.5f + 0.75f * ring;
                    var box = Box("Ring" + ring, aimRoot.transform, new Vector3(0, 0, 0.1f * ring), new Vector3(size, size, 0.5f), GlobalConstants.AimLayer);
                    fields[ring] = box.AddComponent<ScoreField>().Set("_indexOfScoreInConfig", ring).Set("_collider", box.GetComponent<Collider>())
                        .Set("_animation", Anim(box, "Flash", 0.3f)).Set("_renderer", box.GetComponent<MeshRenderer>())
                        .Set("_textMesh", box.AddComponent<TextMesh>());
                }
                // Movable, scalable and aim roots are nested, so scaling or moving a container
                // carries its rings and its OnHit point along.
                containers[i] = container.AddComponent<AimStaticContainer>().Set("_movableContainer", movable.transform)
                    .Set("_scalableContainer", scalable.transform).Set("_onHitPosition", Obj("OnHit", scalable.transform).transform)
                    .Set("_aimRoot", aimRoot.transform).Set("_animator", container.AddComponent<Animator>()).Set("_scoreFields", fields);
            }
            return containers;
        }
    }
}
