/*
 * Builds every car prefab once per process and registers each under two names: "car_" plus the id
 * for the driveable car and "garage_" plus the id for the garage model. The driveable car gets
 * physics, an exit point, four doors, a hood and a trunk with clickable thumbs, and a radio,
 * wipers, horn, siren, dashboard and nav obstacle. It also gets fuel and odometer components that
 * are given the car's id. The garage model gets only the controller and the shared Body. Once all
 * prefabs exist, each car prefab's top speed is copied from the catalogue, so RegisterAll must run
 * before anything spawns a car.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The car prefabs, one per catalogue car (they differ in the car id that fuel and odometer keep
    /// their values under and in the catalogue's top speed), and the garage models beside them.
    /// </summary>
    public static class CarPrefab
    {
        /// <summary>
        /// RegisterAll uses the first id as the marker that prefabs already exist. Each id is also
        /// the key handed to Gasoline and Odometer and looked up in CarSettings.
        /// </summary>
        public static readonly string[] CarIds = { "sedan", "limousine", "offroader" };

        public static void RegisterAll()
        {
            // The prefabs are made once a process; the tests start the game many times.
            if (Resources.Load<GameObject>("car_" + CarIds[0]) != null)
            {
                // The early return skips the speed copy as well, so maxspeed values written on an
                // earlier run are left as they were.
                return;
            }
            foreach (var id in CarIds)
            {
                // The foreach variable is fresh on every iteration, so each lambda builds its
                // prefab with its own id and not with the last one.
                Resources.BuildPrefab("car_" + id, root => Build(root, id));
                Resources.BuildPrefab("garage_" + id, GarageModel);
            }
            // The catalogue names the prefabs, so it is read once they all exist.
            foreach (var id in CarIds)
            {
                // Writes maxspeed onto the object Resources.Load returns for "car_" plus the id.
                // This needs both the prefab and a catalogue entry for every id in CarIds.
                Resources.Load<GameObject>("car_" + id).GetComponent<RCC_CarControllerV3>().maxspeed = CarSettings.Instance.FindCarById(id).maxSpeed;
            }
        }

        /// <summary>The car as the garage shows it: its body with what the tuning reaches, and the controller whose engine the garage stops.</summary>
        static void GarageModel(GameObject car)
        {
            car.AddComponent<RCC_CarControllerV3>();
            Body(car);
        }

        /// <summary>
        /// Fills the prefab root in a fixed order: physics and the exit point, then the opening
        /// parts, then the accessories, and last the id-tagged fuel and odometer and the shared
        /// Body.
        /// </summary>
        static void Build(GameObject car, string id)
        {
            car.layer = CarLayer;
            car.AddComponent<Rigidbody>();
            // Local box size: 2 wide (x), 1.5 high (y) and 4.5 long (z).
            car.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4.5f);
            car.AddComponent<RCC_CarControllerV3>();
            var enterExit = car.AddComponent<RCC_EnterExitCar>();
            // The exit point is a child 1.6 units to the car's left (negative x) and 0.3 forward.
            enterExit.getOutPosition = Obj("exit_point", car.transform).transform;
            enterExit.getOutPosition.localPosition = new Vector3(-1.6f, 0f, 0.3f);

            var t = car.transform;
            // Each tuple holds a name suffix, a part type, a side (-1 left, +1 right) and a z
            // offset. The side also signs the open rotation, so FL opens to y = -70 and FR to y =
            // +70.
            var doors = new[] { ("FL", CarPartType.DOOR_FL, -1f, 0.5f), ("FR", CarPartType.DOOR_FR, 1f, 0.5f), ("RL", CarPartType.DOOR_RL, -1f, -0.7f), ("RR", CarPartType.DOOR_RR, 1f, -0.7f) };
            InteractiveCarPart driverDoor = null;
            foreach (var (name, type, side, z) in doors)
            {
                var door = Part("door_" + name, type, t, new Vector3(side, 0f, z), new Vector3(0f, side * 70f, 0f));
                // The ?? operator keeps the first door built, FL, which later gates the radio and
                // wiper thumbs through dependsOn.
                driverDoor = driverDoor ?? door;
            }
            // The hood sits 1.8 forward and opens to x = -50. The trunk sits 2 back and opens to x
            // = +60.
            Part("hood", CarPartType.HOOD, t, new Vector3(0f, 0.5f, 1.8f), new Vector3(-50f, 0f, 0f));
            var trunk = Part("trunk", CarPartType.TRUNK, t, new Vector3(0f, 0.5f, -2f), new Vector3(60f, 0f, 0f));

            // Cargo is a child of the trunk part, so it and its two slots move with the trunk.
            var cargo = Add<TrunkController>("cargo", trunk.transform);
            Add<TrunkItem>("slot_1", cargo.transform);
            Add<TrunkItem>("slot_2", cargo.transform);

            var radio = Add<MusicPlayer>("radio", t);
            radio.playlist = new[] { Clip("track_1", 5f), Clip("track_2", 6f), Clip("track_3", 7f) };
            // The radio thumb is a child of the car itself, not of a part, and dependsOn ties it
            // to the FL door.
            Thumb<DependedInteractiveThumb>("thumb_radio", t, radio).dependsOn = driverDoor;

            var wipers = Add<CarWiper>("wipers", t);
            wipers.rotateOnInteract = true;
            wipers.targetLocalRotation = new Vector3(0f, 0f, 90f);
            wipers.time = 0.5f;
            var wiperSound = wipers.gameObject.AddComponent<AudioSource>();
            wiperSound.clip = Clip("wiper", 0.5f);
            wiperSound.playOnAwake = false;
            // Every wiper interaction plays the sound. With playOnAwake off, nothing plays on
            // spawn.
            wipers.onInteract.AddListener(wiperSound.Play);
            Thumb<DependedInteractiveThumb>("thumb_wipers", t, wipers).dependsOn = driverDoor;

            var horn = Add<Horn>("horn", t);
            // The horn's AudioSource is read from the horn object rather than added here, and the
            // next line reads it again the same way.
            horn.GetComponent<AudioSource>().clip = Clip("horn", 1f);
            horn.GetComponent<AudioSource>().playOnAwake = false;

            // The siren is created inactive, so its sound child and blinker stay inactive until
            // something activates the siren object.
            var siren = Add<Siren>("siren", t, false);
            siren.hornClip = Clip("siren", 2f);
            // The siren sound reuses the siren's own clip and loops while it plays.
            var sirenHorn = Add<Horn>("siren_sound", siren.transform).GetComponent<AudioSource>();
            sirenHorn.clip = siren.hornClip;
            sirenHorn.loop = true;
            sirenHorn.playOnAwake = false;
            var blinker = Add<PoliceBlinker>("police_blinker", siren.transform);
            blinker.lights = new[] { Obj("blinker_red", blinker.transform), Obj("blinker_blue", blinker.transform) };

            var dashboard = Add<Dashboard>("dashboard", t);
            // Fields are assigned on dashboard.rpm and dashboard.speed, so both must already be
            // non-null once Dashboard is added.
            dashboard.rpm.transform = Obj("rpm_needle", dashboard.transform).transform;
            dashboard.rpm.text = Label("dash_rpm", dashboard.transform);
            dashboard.speed.transform = Obj("speed_needle", dashboard.transform).transform;
            dashboard.speed.text = Label("dash_speed", dashboard.transform);

            Add<NavMeshObstacle>("obstacle", t);
            car.AddComponent<CarBehaviour>();
            // Both components get the same id, so each model keeps its own fuel and odometer
            // values.
            car.AddComponent<Gasoline>().carId = id;
            car.AddComponent<Odometer>().carId = id;
            Body(car);
        }

        /// <summary>
        /// Shared by the driveable car and the garage model. The body has two Standard materials,
        /// and CarChasisRenderer is pointed at slot 1. The wheel has a single material.
        /// </summary>
        static void Body(GameObject car)
        {
            var t = car.transform;
            var body = Add<MeshRenderer>("body", t);
            body.sharedMaterials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
            body.gameObject.AddComponent<CarChasisRenderer>().materialIndex = 1;
            var wheel = Add<MeshRenderer>("wheel", t);
            wheel.sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
            wheel.gameObject.AddComponent<CarWheelRenderer>();
            var number = Add<CarNumber>("number_plate", t);
            // Binds the setter of a Text added to the plate object, so every onNumberUpdate writes
            // the plate string straight into that Text.
            number.onNumberUpdate.AddListener(Setter<string>(number.gameObject.AddComponent<Text>(), nameof(Text.text)));
            car.AddComponent<TuningController>();
        }

        /// <summary>
        /// Reads InteractiveCarPart from the same object right after adding CarPart, and the next
        /// line dereferences it, so adding CarPart must bring that component along.
        /// </summary>
        static InteractiveCarPart Part(string name, CarPartType type, Transform car, Vector3 position, Vector3 openRotation)
        {
            var part = Add<CarPart>(name, car);
            part.type = type;
            part.transform.localPosition = position;
            var interactive = part.GetComponent<InteractiveCarPart>();
            interactive.rotateOnInteract = true;
            interactive.targetLocalRotation = openRotation;
            Thumb<InteractiveThumb>("thumb_" + name, part.transform, interactive);
            return interactive;
        }

        /// <summary>
        /// The thumb is a child object with a Button whose click calls thumb.OnClick. Its target is
        /// the interactive object it acts on.
        /// </summary>
        static T Thumb<T>(string name, Transform parent, InteractiveObject target) where T : InteractiveThumb
        {
            var thumb = Add<T>(name, parent);
            thumb.target = target;
            thumb.gameObject.AddComponent<Button>().onClick.AddListener(thumb.OnClick);
            return thumb;
        }
    }
}
