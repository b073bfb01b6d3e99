/*
 * Tests that drive the town scene with scripted commands (click, wait, gas, drag, goto, show) and
 * check the car, player, camera, UI text and saved values. Most tests call StartTown, and some
 * then use InTheCar to board through the driver's door. Each test compares the text returned by
 * "show" with component fields read directly from the scene. RestartTown quits and starts again,
 * so tests can check what survives a restart. The Quit test instead feeds a command script through
 * standard input to Program.Main.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
    public class TownTests : World
    {
        /// <summary>
        /// Expression-bodied, so this and Car are re-read on every access and point at the current
        /// scene's objects after a restart.
        /// </summary>
        static GameController Controller => Get<GameController>();

        static RCC_CarControllerV3 Car => Controller.CurrentCar.controller;

        /// <summary>The town, on foot beside the car, then in it through its front-left door.</summary>
        RCC_CarControllerV3 InTheCar()
        {
            StartTown();
            // The wait lets the door finish opening; T3 shows it is only partly open at 0.5 s, and
            // T4 shows the enter button appears only once the door is open.
            Do("click thumb_door_FL", "wait 1.5", "click enter");
            return Car;
        }

        /// <summary>The program quit and started again in the same save folder, then the town.</summary>
        void RestartTown()
        {
            Quit();
            StartTown();
        }

        /// <summary>
        /// Unity's FindObjectsOfType skips inactive objects by default, so this tests for an active
        /// object with exactly this name.
        /// </summary>
        static bool Active(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

        [Fact]
        public void T1_CarSpawnsAtTheSpawnPointAsTheCurrentCar()
        {
            // These values are put before the town starts, so the car is expected to spawn at
            // them.
            SceneTransaction.Instance.Put("last_position", new Vector3(5f, 0f, 5f)).Put("last_rotation", Quaternion.Euler(0f, 90f, 0f));
            StartTown();
            Assert.Equal(new Vector3(5f, 0f, 5f), Car.transform.position);
            // Euler y is compared to three decimals, because a rotation read back as a quaternion
            // need not give exactly 90.
            Assert.Equal(90f, Car.transform.eulerAngles.y, 3);
            Assert.Same(Find<RCC_CarControllerV3>("car_sedan(Clone)"), Car);

            // After the restart, the car is expected at car_spawn and no longer at the position
            // put before the first start.
            RestartTown();
            Assert.Equal(Find("car_spawn").transform.position, Car.transform.position);

            var spawn = Find<CarSpawn>("car_spawn");
            spawn.useRandomSpawn = true;
            spawn.GetComponentInChildren<SpawnPoints>().points.RemoveAt(0);
            // Turning the spawn object off and on reruns its enable logic, which moves the car
            // again; with the first point removed, the car is expected at spawn_point_2.
            spawn.gameObject.SetActive(false);
            spawn.gameObject.SetActive(true);
            Assert.Equal(Find("spawn_point_2").transform.position, Car.transform.position);
        }

        [Fact]
        public void T2_StartsOnFootBesideTheCarOrInItAsLeft()
        {
            StartTown();
            // On foot, the speed text is absent, and the map follows the player's view instead of
            // the car camera.
            Assert.DoesNotContain("text speed", Do("show"));
            Assert.False(Active("car_camera"));
            Assert.Same(Car.GetComponent<RCC_EnterExitCar>(), Find<PlayerBehaviour>("player").CarNear);
            Assert.Same(Find("player_view").transform, Find<InteractiveMap>("map").target);

            Do("click thumb_door_FL", "wait 1.5", "click enter");
            // The player was in the car at the quit, so the new run is expected to start in the
            // car with the player object inactive.
            RestartTown();
            var shown = Do("show");
            Assert.Contains("text speed: 0", shown);
            Assert.DoesNotContain("button enter", shown);
            Assert.False(Active("player"));
            Assert.Same(Find("car_camera").transform, Find<InteractiveMap>("map").target);
        }

        [Fact]
        public void T3_DoorThumbOpensAndClosesTheDoorOverItsTime()
        {
            StartTown();
            var door = Find("door_FL").transform;
            var shown = Do("click thumb_door_FL", "wait 0.5", "show");
            // The angles wrap below 360, so 310–340 is a partly opened door at 0.5 s, and 290 is
            // the fully open door at 1.5 s.
            Assert.InRange(door.localEulerAngles.y, 310f, 340f);
            // The radio and wipers thumbs appear only once the door is fully open.
            Assert.DoesNotContain("button thumb_radio", shown);
            shown = Do("wait 1", "show");
            Assert.Equal(290f, door.localEulerAngles.y, 1);
            Assert.Contains("button thumb_radio", shown);
            Assert.Contains("button thumb_wipers", shown);

            Assert.Contains("image door_open", Do("click enter", "show"));
            // While in the car, the same thumb closes the door, which hides the door_open image
            // and the radio thumb again.
            shown = Do("click thumb_door_FL", "wait 1.5", "show");
            Assert.Equal(0f, door.localEulerAngles.y, 1);
            Assert.DoesNotContain("door_open", shown);
            Assert.DoesNotContain("thumb_radio", shown);
        }

        [Fact]
        public void T4_EnterPutsThePlayerInTheCar()
        {
            StartTown();
            // Entering is expected to overwrite DefaultCar with the entered car's name, so this
            // earlier value must read "sedan" afterwards.
            GameState.DefaultCar = "limousine";
            Assert.DoesNotContain("button enter", Do("show"));
            Assert.Contains("button enter", Do("click thumb_door_FL", "wait 1.5", "show"));

            var shown = Do("click enter", "show");
            Assert.Contains("text speed: 0", shown);
            Assert.Contains("image steering_wheel: fill 1.00 color RGBA(1.000, 1.000, 1.000, 1.000) sprite wheel_sedan", shown);
            Assert.DoesNotContain("button enter", shown);
            Assert.Same(Car, Find<RCC_Camera>("car_camera").playerCar);
            Assert.False(Active("player"));
            Assert.Equal("sedan", GameState.DefaultCar);
        }

        [Fact]
        public void T5_ExitPutsThePlayerOutAtTheExitPoint()
        {
            InTheCar();
            var shown = Do("click exit", "show");
            Assert.Equal(Find("exit_point").transform.position, Find("player").transform.position);
            Assert.Contains("button enter", shown);
            Assert.DoesNotContain("text speed", shown);
            Assert.False(Active("car_camera"));
        }

        [Fact]
        public void T6_SpeedOdometerAndDashboardFollowTheGas()
        {
            var car = InTheCar();
            Do("gas 1", "wait 5");
            Assert.InRange(car.speed, 45f, 55f);
            // The needle angle is speed as a percentage of maxspeed; for example, speed 50 with
            // maxspeed 160 gives 31.25 degrees.
            Assert.Equal(car.speed / car.maxspeed * 100f, Find("speed_needle").transform.localEulerAngles.z, 1);
            // Casting truncates, so 49.8 becomes "49". The trailing newline makes the check match
            // the whole number, not just a prefix such as "4".
            string speed = (int)car.speed + "\n", rpm = (int)car.engineRPM + "\n";
            var shown = Do("show");
            Assert.Contains("text speed: " + speed, shown);
            Assert.Contains("text dash_speed: " + speed, shown);
            Assert.Contains("text dash_rpm: " + rpm, shown);

            // After 40 s at full gas, the car is expected at 160 and the six-digit odometer at 1,
            // and that reading must survive a restart.
            Assert.Contains("text odometer: 000001", Do("wait 35", "show"));
            Assert.Equal(160f, car.speed);
            RestartTown();
            Assert.Contains("text odometer: 000001", Do("show"));
        }

        [Fact]
        public void Quit_EndsTheScenesSoTheDrivesFuelAndDistanceAreSaved()
        {
            // Each line is one command; the script starts the game, boards the car and drives for
            // 10 s, and Main is expected to return once the input ends.
            System.Console.SetIn(new StringReader("click start\nwait 1\nclick thumb_door_FL\nwait 1.5\nclick enter\ngas 1\nwait 10\n"));
            Program.Main();
            Assert.False(Get<Gasoline>());
            // The keys are hash codes of the names. Fuel must have dropped from full without
            // running out, and some distance must have been recorded.
            Assert.InRange(PlayerPrefs.GetFloat("sedan_gasoline".GetHashCode().ToString()), 0.5f, 0.9999f);
            Assert.True(PlayerPrefs.GetFloat("sedan_passed_distance".GetHashCode().ToString()) > 0.1f);
        }

        [Fact]
        public void T7_TogglesSetLightsIndicatorsAndHazard()
        {
            var car = InTheCar();
            // One lights click turns on both low and high beams; the second left click later turns
            // the left indicator off before hazard is pressed.
            Do("click lights", "click left");
            Assert.True(car.lowBeamHeadLightsOn && car.highBeamHeadLightsOn);
            Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Left, car.indicatorsOn);
            Do("click left", "click hazard");
            Assert.Equal(RCC_CarControllerV3.IndicatorsOn.All, car.indicatorsOn);
            Do("click hazard", "click lights");
            Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Off, car.indicatorsOn);
            Assert.False(car.lowBeamHeadLightsOn || car.highBeamHeadLightsOn);
        }

        [Fact]
        public void IndicatorTogglesFollowTheCar()
        {
            var car = InTheCar();
            var shown = Do("click left", "click right", "show");
            Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Right, car.indicatorsOn);
            Assert.Contains("toggle left: off\ntoggle right: on", shown);

            shown = Do("click hazard", "show");
            Assert.Equal(RCC_CarControllerV3.IndicatorsOn.All, car.indicatorsOn);
            Assert.Contains("toggle left: off\ntoggle right: off\ntoggle hazard: on", shown);

            // Setting the field on the car directly must update the toggles on the next show, so
            // the UI follows the car and does not write its own state back.
            car.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Left;
            Assert.Contains("toggle left: on\ntoggle right: off", Do("show"));
            Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Left, car.indicatorsOn);
        }

        [Fact]
        public void T8_HornPlaysAndIsLogged()
        {
            InTheCar();
            var horn = Controller.CurrentCar.horn.source;
            Do("click horn");
            Assert.True(horn.isPlaying);
            Assert.Equal("horn", horn.clip.name);
            // The horn click is expected to log an analytics event tagged with the car's name.
            Assert.Contains("Analytics: car_horn {car=sedan}", Log);
            Do("click horn");
            Assert.False(horn.isPlaying);
        }

        [Fact]
        public void T9_PoliceBlinkerPickupGivesTheSirenFor300Seconds()
        {
            InTheCar();
            var car = Controller.CurrentCar;
            var sirenSound = car.siren.GetComponentInChildren<AudioSource>(true);
            Assert.DoesNotContain("toggle siren", Do("show"));

            // The siren toggle appears only after the car reaches pickup_area; from then on, the
            // horn plays the siren clip.
            Assert.Contains("toggle siren: off", Do("goto pickup_area", "show"));
            Do("click horn");
            Assert.Equal("siren", car.horn.source.clip.name);
            Assert.True(car.horn.source.isPlaying);
            Do("click horn", "click siren");
            Assert.True(sirenSound.isPlaying);
            Assert.True(Find<PoliceBlinker>("police_blinker").enabled);
            Do("click siren");
            Assert.False(sirenSound.isPlaying);
            Assert.False(Find<PoliceBlinker>("police_blinker").enabled);

            // After 300 s the pickup ends: the toggle disappears, the blinker children are
            // inactive, the siren is silent and the horn clip is back.
            Do("click siren", "wait 300");
            Assert.DoesNotContain("siren", Do("show"));
            Assert.False(Active("blinker_red") || Active("blinker_blue") || sirenSound.isPlaying);
            Assert.Equal("horn", car.horn.source.clip.name);
        }

        [Fact]
        public void T10_CameraButtonCyclesModesAndInCarAudioFollows()
        {
            InTheCar();
            var camera = Find<RCC_Camera>("car_camera");
            Assert.False(Active("in_car_audio"));
            // From TPS, one click gives FPS, two more give FIXED and one more returns to TPS.
            // In-car audio is active only in FPS.
            Do("click camera");
            Assert.Equal(RCC_Camera.CameraMode.FPS, camera.cameraMode);
            Assert.True(Active("in_car_audio"));
            Do("click camera", "click camera");
            Assert.Equal(RCC_Camera.CameraMode.FIXED, camera.cameraMode);
            Assert.False(Active("in_car_audio"));
            Do("click camera");
            Assert.Equal(RCC_Camera.CameraMode.TPS, camera.cameraMode);
        }

        [Fact]
        public void T11_DragTurnsTheViewAndTheJoystickWalks()
        {
            StartTown();
            var player = Find("player").transform;
            float yaw = player.eulerAngles.y;
            Do("drag fps_drag 10 0");
            // A 10-pixel horizontal drag turns the yaw by 10 times AimSenstivity, wrapped to
            // 0–360.
            Assert.Equal((yaw + 10f * FPSController.AimSenstivity) % 360f, player.eulerAngles.y, 2);

            var from = player.position;
            // Holding the joystick fully forward for 1 s should move the player about 4 units
            // along its own forward direction.
            Do("drag joystick 0 1", "wait 1", "drag joystick 0 0");
            var walked = player.position - from;
            Assert.InRange(walked.magnitude, 4f, 4.2f);
            Assert.InRange((walked.normalized - player.forward).magnitude, 0f, 0.001f);
        }

        [Fact]
        public void T23_ObstaclesCarveOnlyBelowSpeed10()
        {
            InTheCar();
            var obstacle = Find<NavMeshObstacle>("obstacle");
            // At 0.8 s of full gas the car is still slow enough for carving, and by 1.2 s it is
            // past the limit, so carving stops.
            Do("gas 1", "wait 0.8");
            Assert.True(obstacle.carving);
            Do("wait 0.4");
            Assert.False(obstacle.carving);
        }

        [Fact]
        public void EnterWhenInExitsAndExitWhenOutChangesNothing()
        {
            StartTown();
            var enterExit = Car.GetComponent<RCC_EnterExitCar>();
            var player = Find("player").transform.position;
            // Sending "false" while on foot must leave the player in place and the car empty.
            GlobalEvents.OnPlayerInCarStateChanged(false, enterExit);
            Assert.Equal(player, Find("player").transform.position);
            Assert.False(enterExit.isPlayerIn);

            GlobalEvents.OnPlayerInCarStateChanged(true, enterExit);
            Assert.True(enterExit.isPlayerIn);
            // A second "true" while already in the car acts as an exit: the player becomes active
            // again and the speed text disappears.
            GlobalEvents.OnPlayerInCarStateChanged(true, enterExit);
            Assert.False(enterExit.isPlayerIn);
            Assert.True(Active("player"));
            Assert.DoesNotContain("text speed", Do("show"));
        }

        [Fact]
        public void ExitButtonOnlyForTheDriversDoorAndDoorIndicatorOnlyForDoors()
        {
            InTheCar();
            // The driver's door was left open on entering, so this click closes it. An open hood
            // and trunk show neither the exit button nor the door indicator.
            var shown = Do("click thumb_door_FL", "click thumb_hood", "click thumb_trunk", "wait 1.5", "show");
            Assert.DoesNotContain("button exit", shown);
            Assert.DoesNotContain("door_open", shown);

            // A rear door shows the door indicator, but the exit button is only for the driver's
            // door.
            shown = Do("click thumb_door_RR", "wait 1.5", "show");
            Assert.DoesNotContain("button exit", shown);
            Assert.Contains("image door_open", shown);
        }
    }
}
