/*
 * Builds the town scene (build index 1) in code. Settings come first so their close event can
 * reach the GameController. Then come the walking player, the car camera and the two HUD canvases
 * with their controls, the fuel gauge and two spawn points. After that come the gas station, water
 * and pickup trigger zones, breakable props, the map and the pause menu, and finally Common with
 * periodic ads. Zones filter by layer: the gas station and the pickup react to cars, the water to
 * the player. Positions are fixed world coordinates.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The town (build index 1): the player's car at the spawn point, the walking player, both HUDs,
    /// a gas station, water, a police blinker pickup, props, pause and settings.
    /// </summary>
    public static class TownScene
    {
        /// <summary>
        /// The gas station and the water sit 40 units from the origin on opposite sides of x.
        /// </summary>
        public static readonly Vector3 GasStation = new Vector3(40f, 0f, 0f);
        public static readonly Vector3 Water = new Vector3(-40f, 0f, 0f);
        // Off the straight line the car drives from its spawn points: reached by `goto pickup_area`.
        public static readonly Vector3 Pickup = new Vector3(-20f, 0f, -30f);

        public static void Build()
        {
            // Settings must exist before the controller so onClose can take its listener.
            var settings = Settings();
            var game = Add<GameController>("game_controller");
            settings.onClose.AddListener(game.OnUpdateGameSettings);

            var player = Add<CharacterMotor>("player");
            // PlayerLayer puts the walking player in the only layer the water zone reacts to.
            player.gameObject.layer = PlayerLayer;
            player.gameObject.AddComponent<Rigidbody>();
            // A 0.6 × 1.8 × 0.6 box, narrow and person-height.
            player.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.8f, 0.6f);
            player.FPSmain = Obj("player_view", player.transform).transform;
            player.gameObject.AddComponent<FPSInputController>();
            player.gameObject.AddComponent<PlayerBehaviour>();

            var carCamera = Add<RCC_Camera>("car_camera");
            carCamera.gameObject.AddComponent<Camera>();
            var inCarAudio = Obj("in_car_audio");
            // The bool listener makes in_car_audio active while the player is in a car and
            // inactive otherwise.
            carCamera.gameObject.AddComponent<AudioManager>().onPlayerInCar.AddListener(inCarAudio.SetActive);

            var hud = Obj("hud").transform;
            var fps = Add<FPSCanvas>("fps_canvas", hud);
            fps.carEnterButton = Button("enter", fps.transform, fps.OnEnterCarButtonPressed);
            DragArea("fps_drag", fps.transform, fps.OnDrag);
            // Each joystick drag is turned into a unit direction on the ground plane before
            // reaching fps.OnMove.
            DragArea("joystick", fps.transform, data => fps.OnMove(Joystick(data)));

            var car = Add<CarCanvas>("car_canvas", hud);
            var c = car.transform;
            car.camera = carCamera;
            car.touchImage = Add<Image>("touch", c);
            car.carExitButton = Button("exit", c, car.OnExitCarButtonPressed);
            car.speedText = Label("speed", c);
            car.odometerText = Label("odometer", c);
            car.lightsToggle = Toggle("lights", c, car.OnLightsEnabled);
            car.leftToggle = Toggle("left", c, car.OnLeftBlinkerEnabled);
            car.rightToggle = Toggle("right", c, car.OnRightBlinkerEnabled);
            // The hazard and horn toggles are not kept in car canvas fields, only wired to their
            // handlers.
            Toggle("hazard", c, car.OnEmergencyEnabled);
            Toggle("horn", c, car.OnHornEnabled);
            // The siren toggle sits inside a group that starts inactive.
            car.sirenButton = Group("siren_button", c, false);
            Toggle("siren", car.sirenButton.transform, car.OnSirenEnabled);
            Button("camera", c, car.OnChangeCameraButtonPressed);
            DragArea("car_drag", c, car.OnDrag);
            // The open-door indicator starts hidden.
            car.openedDoorIndicator = Group("door_open", c, false);
            car.openedDoorIndicator.gameObject.AddComponent<Image>();
            car.steeringWheelImage = Add<Image>("steering_wheel", c);

            var fuel = Add<GasolineUI>("fuel", c);
            var gauge = Add<Image>("fuel_gauge", fuel.transform);
            fuel.indicator = (RectTransform)gauge.transform;
            // Each fuel change writes the gauge's fillAmount directly.
            fuel.onGasolineChanged.AddListener(Setter<float>(gauge, nameof(Image.fillAmount)));
            var gradient = gauge.gameObject.AddComponent<GasolineImageFillGradient>();
            // The gradient runs red at 0, yellow at 0.5 and green at 1, fully opaque throughout.
            gradient.gradient.SetKeys(new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.yellow, 0.5f), new GradientColorKey(Color.green, 1f) }, new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
            Button("refuel", fuel.transform, fuel.OnRefuelButtonClick);

            var spawn = Add<CarSpawn>("car_spawn");
            var points = Add<SpawnPoints>("spawn_points", spawn.transform);
            // The first spawn point stays at its parent's origin, and only the second is moved to
            // (10, 0, 0).
            points.points.Add(Obj("spawn_point_1", points.transform).transform);
            points.points.Add(Obj("spawn_point_2", points.transform).transform);
            points.points[1].position = new Vector3(10f, 0f, 0f);

            var station = Add<GasStation>("gas_station");
            station.transform.position = GasStation;
            var refuelling = Group("refuelling", hud, false);
            // The "Refuelling" group starts hidden and follows the station's state events.
            station.onRefuellingStateChanged.AddListener(refuelling.SetVisible);
            Label("refuelling_text", refuelling.transform, "Refuelling");
            // An 8 × 4 × 8 box on the station, reacting to cars: entering reports true and leaving
            // reports false.
            Zone("gas_station_area", GasStation, new Vector3(8f, 4f, 8f), CarLayer, () => station.OnCarInPlace(true), () => station.OnCarInPlace(false));

            var water = Add<DrowningController>("water");
            // A 10 × 4 × 10 box on the water, reacting only to the player layer.
            Zone("water_area", Water, new Vector3(10f, 4f, 10f), PlayerLayer, () => water.OnPlayerInWater(true), () => water.OnPlayerInWater(false));
            var drowning = Add<DrowningUI>("drowning_ui", hud);
            // The drowning group starts hidden, with its fill image and timer inside.
            drowning.ui = Group("drowning", drowning.transform, false);
            drowning.drowningImage = Add<Image>("drowning_fill", drowning.ui.transform);
            drowning.timerText = Label("drowning_timer", drowning.ui.transform);

            var pickup = Add<PoliceBlinkerPickup>("police_blinker_pickup");
            // The pickup zone is a 4 × 4 × 4 box under the pickup object but placed at the Pickup
            // world point. It has no exit listener.
            Zone("pickup_area", Pickup, new Vector3(4f, 4f, 4f), CarLayer, pickup.PickUp, null, pickup.transform);

            // Both props stand 20 units ahead along z, 5 to either side.
            Breakable("barrel", new Vector3(5f, 0f, 20f));
            Breakable("fence", new Vector3(-5f, 0f, 20f));
            Add<InteractiveMap>("map");

            var pause = Add<GamePause>("game_pause", hud);
            // The audio volume while paused is 0.2.
            pause.audioVolumeAtPause = 0.2f;
            pause.pauseUI = (RectTransform)Obj("pause_menu", hud).transform;
            Button("pause", hud, () => pause.SetPause(true));
            // Resume and close_settings both carry BackButton.
            Button("resume", pause.pauseUI, () => pause.SetPause(false)).gameObject.AddComponent<BackButton>();
            Button("open_settings", pause.pauseUI, settings.Show);
            Button("restart", pause.pauseUI, GlobalEvents.OnRestartPressed);
            // Raises the scene-switch intent with index 0 instead of loading directly, leaving the
            // switch to subscribers.
            Button("garage", pause.pauseUI, () => GlobalEvents.OnIntentToSwitchScene(0));
            var share = Add<NativeShare>("share", pause.pauseUI);
            share.gameObject.AddComponent<Button>().onClick.AddListener(share.Share);
            // Share presses are reported as "share_pressed" with the argument "pause_menu".
            var analytics = share.gameObject.AddComponent<GUIAnalyticsButton>();
            analytics.eventName = "share_pressed";
            analytics.arg = "pause_menu";

            GarageScene.Common(hud, AdsShower.AdShowType.PERIODICALLY);
        }

        /// <summary>
        /// The settings panel has three persisted toggles, two sensitivity sliders and one quality
        /// toggle per QualitySettings name, joined in one group so at most one is on.
        /// </summary>
        static GameSettings Settings()
        {
            var settings = Add<GameSettings>("game_settings");
            settings.showInFirstLaunch = true;
            settings.ui = Group("settings_panel", settings.transform);
            var panel = settings.ui.transform;
            settings.damage = SettingsToggle("damage", panel, "damage_enabled", true);
            settings.transmission = SettingsToggle("transmission", panel, "manual_transmission", false);
            settings.inverse = SettingsToggle("inverse", panel, "inverse_control", false);
            var sensitivity = Add<SentsivitySettings>("sensitivity", panel);
            sensitivity.fpsLook = Add<Slider>("fps_look", sensitivity.transform);
            sensitivity.carControls = Add<Slider>("car_controls", sensitivity.transform);
            var graphics = Add<GraphicSettings>("graphics", panel);
            var group = graphics.gameObject.AddComponent<ToggleGroup>();
            for (int i = 0; i < QualitySettings.names.Length; i++)
            {
                Toggle("quality_" + i, graphics.transform, null, group);
            }
            Button("close_settings", panel, settings.Hide).gameObject.AddComponent<BackButton>();
            return settings;
        }

        static SettingsToggle SettingsToggle(string name, Transform parent, string prefsTag, bool byDefault)
        {
            // The method shares its name with the component type it adds and returns.
            var toggle = Toggle(name, parent).gameObject.AddComponent<SettingsToggle>();
            toggle.prefsTag = prefsTag;
            toggle.enabledByDefault = byDefault;
            return toggle;
        }

        static void Breakable(string name, Vector3 position)
        {
            // The fragments container is a separate top-level object at the same position, holding
            // three fragments. The sound source is also a top-level object.
            var prop = Add<Brokable>(name);
            prop.transform.position = position;
            prop.fragmentsContainer = Obj(name + "_fragments").transform;
            prop.fragmentsContainer.position = position;
            for (int i = 0; i < 3; i++)
            {
                Add<BrokenFragment>(name + "_fragment_" + i, prop.fragmentsContainer);
            }
            prop.audio = Add<AudioSource>(name + "_sound");
            prop.clip = Clip(name + "_break", 1f);
        }

        /// <summary>The on-screen joystick: a drag's direction, held until the next drag.</summary>
        static Vector3 Joystick(BaseEventData data)
        {
            // The cast throws InvalidCastException when the data is not a PointerEventData.
            // Example: delta (3, 4) becomes (0.6, 0, 0.8), with screen y mapped to world z.
            var delta = ((PointerEventData)data).delta;
            return new Vector3(delta.x, 0f, delta.y).normalized;
        }
    }
}
