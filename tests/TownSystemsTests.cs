/*
 * Checks the town's car and world systems. It covers fuel use and engine kill and restart, the
 * fuel gauge, the gas station and rewarded refuel, the radio playlist, the wipers, trunk cargo
 * slots, drowning and breakable props. Car and Fuel look up the current car's controller and its
 * Gasoline component on every access, so they follow whichever car the GameController holds after
 * a restart. Played and Logged turn the shared Log into sequences of started clips and counts of
 * exact lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TownSystemsTests : World
    {
        static RCC_CarControllerV3 Car => Get<GameController>().CurrentCar.controller;

        static Gasoline Fuel => Car.GetComponent<Gasoline>();

        /// <summary>
        /// Opens the front-left door and waits 1.5 seconds before entering, so the player is in the
        /// driver's seat before car commands run.
        /// </summary>
        void InTheCar()
        {
            StartTown();
            Do("click thumb_door_FL", "wait 1.5", "click enter");
        }

        /// <summary>The clips that source started from their beginning, in order.</summary>
        string[] Played(string source) => Log.Where(l => l.StartsWith("Audio: " + source + " plays ")).Select(l => l.Split(' ')[3]).ToArray();

        /// <summary>
        /// Counts only lines equal to the text, so lines that merely contain it are not counted.
        /// </summary>
        int Logged(string line) => Log.Count(l => l == line);

        [Fact]
        public void T12_FuelGaugeFollowsFuelPulsesWhenEmptyAndGreysWhenOff()
        {
            InTheCar();
            Fuel.gasoline = 0.75f;
            // Two seconds at full gas burn only a small amount, leaving 0.7497 to 0.7499, and the
            // gauge shows 0.75.
            Assert.Contains("image fuel_gauge: fill 0.75 color RGBA(0.500, 0.961, 0.008, 1.000)", Do("gas 1", "wait 2", "show"));
            Assert.InRange(Fuel.gasoline, 0.7497f, 0.7499f);

            // Starting just above the kill level, two seconds of running use up the rest and the
            // engine is killed.
            Fuel.gasoline = 0.0101f;
            Do("wait 2");
            Assert.False(Car.engineRunning);
            Assert.Contains("RCC: car_sedan(Clone) engine killed", Log);
            var gauge = Find("fuel_gauge").transform;
            float largest = 0f;
            // Sampling 60 times over 1.2 seconds catches the peak of the empty-tank pulse, which
            // must reach a scale of 1.15 to 1.2.
            for (int i = 0; i < 60; i++)
            {
                Do("wait 0.02");
                largest = Mathf.Max(largest, gauge.localScale.x);
            }
            Assert.InRange(largest, 1.15f, 1.2f);

            // With the fuel component disabled, the gauge shows full and grey.
            Fuel.enabled = false;
            Assert.Contains("image fuel_gauge: fill 1.00 color RGBA(0.500, 0.500, 0.500, 1.000)", Do("wait 0.1", "show"));
        }

        [Fact]
        public void FuelIsKeptPerCarId()
        {
            InTheCar();
            Fuel.gasoline = 0.4f;
            Quit();
            StartTown();
            // The level is restored for the same car after a new run. A limousine, which has
            // another id, starts full.
            Assert.Equal(0.4f, Fuel.gasoline, 3);
            var other = Object.Instantiate(Resources.Load<GameObject>("car_limousine"));
            Assert.Equal(1f, other.GetComponent<Gasoline>().gasoline);
        }

        [Fact]
        public void FuelKillsTheEngineBelowTheThresholdAndRestartsItOnceAfterARefuel()
        {
            InTheCar();
            // 0.0102 is enough for one more second but not three.
            Fuel.gasoline = 0.0102f;
            Do("wait 1");
            Assert.True(Car.engineRunning);
            Do("wait 2");
            Assert.False(Car.engineRunning);

            // Refuelling restarts the engine. A later manual KillEngine does not, so exactly one
            // start line is logged.
            Fuel.Refuel(0.5f);
            Do("wait 0.1");
            Assert.True(Car.engineRunning);
            Car.KillEngine();
            Do("wait 1");
            Assert.False(Car.engineRunning);
            Assert.Equal(1, Logged("RCC: car_sedan(Clone) engine started"));
        }

        [Fact]
        public void T13_GasStationRefuelsToFullAndDrivingOutStopsIt()
        {
            InTheCar();
            Fuel.gasoline = 0.1f;
            Assert.Contains("text refuelling_text: Refuelling", Do("goto gas_station_area", "wait 2", "show"));
            // The upper bound tolerates a level just past full from the last refuelling step.
            Assert.InRange(Fuel.gasoline, 0.98f, 1.3f);
            Assert.Equal(1, Logged("Analytics: refuel_gas_station"));
            Assert.True(Car.engineRunning);

            // Driving to another point removes the refuelling text.
            Assert.DoesNotContain("refuelling_text", Do("goto spawn_point_2", "show"));
        }

        [Fact]
        public void GasStationAddsAStepEveryStepTimeAndLeavingStopsIt()
        {
            InTheCar();
            Fuel.gasoline = 0f;
            Do("goto gas_station_area", "wait 0.1");
            // Each step adds 0.3: 0 becomes 0.3 after 0.1 seconds, then 0.6 after 0.3 seconds
            // more.
            Assert.Equal(0.3f, Fuel.gasoline, 3);
            Do("wait 0.3");
            Assert.Equal(0.6f, Fuel.gasoline, 3);
            Do("goto spawn_point_2", "wait 2");
            // Leaving halts the steps at 0.6. The analytics line is logged only when the tank is
            // filled.
            Assert.Equal(0.6f, Fuel.gasoline, 3);
            Assert.Equal(0, Logged("Analytics: refuel_gas_station"));

            Do("goto gas_station_area", "wait 5");
            Assert.Equal(1f, Fuel.gasoline, 3);
            Assert.Equal(1, Logged("Analytics: refuel_gas_station"));
        }

        [Fact]
        public void T14_RefuelButtonAddsAFifthThroughARewardedAd()
        {
            InTheCar();
            Fuel.gasoline = 0.5f;
            // The refuel button adds a fifth of a tank: 0.5 plus 0.2 shows as 0.70.
            Assert.Contains("image fuel_gauge: fill 0.70", Do("click refuel", "show"));
            Assert.Equal(1, Logged("Analytics: refuel_video"));
        }

        [Fact]
        public void T15_RadioPlaysThePlaylistAndResumesThePausedClip()
        {
            InTheCar();
            Do("click thumb_radio", "wait 6");
            Assert.Equal(new[] { "track_1", "track_2" }, Played("radio"));

            // Pausing for three seconds stops playback, and tapping again resumes track_2 where it
            // stopped instead of restarting it.
            Do("click thumb_radio", "wait 3");
            Assert.False(Find<MusicPlayer>("radio").IsPlaying);
            Do("click thumb_radio", "wait 4.8");
            Assert.Contains("Audio: radio resumes track_2", Log);
            Assert.Equal(new[] { "track_1", "track_2" }, Played("radio"));
            Do("wait 0.4");
            // Only after the resumed track ends does track_3 start from its beginning.
            Assert.Equal(new[] { "track_1", "track_2", "track_3" }, Played("radio"));
            Assert.Equal(1, Logged("Analytics: car_music {car=sedan, playing=True}"));
            Assert.Equal(2, Logged("Analytics: car_music {car=sedan, playing=False}"));
        }

        [Fact]
        public void RadioWrapsInOrderAndRandomizedNeverRepeatsAClip()
        {
            InTheCar();
            Do("click thumb_radio", "wait 19");
            // In order mode, the playlist wraps from track_3 back to track_1.
            Assert.Equal(new[] { "track_1", "track_2", "track_3", "track_1" }, Played("radio"));

            Find<MusicPlayer>("radio").randomize = true;
            Do("wait 300");
            var played = Played("radio");
            Assert.True(played.Length > 40);
            // Zip pairs each clip with the one before it, so no clip ever plays twice in a row
            // when randomized.
            Assert.All(played.Skip(1).Zip(played), pair => Assert.NotEqual(pair.First, pair.Second));
            // After the first four starts, all three clips keep appearing.
            Assert.Equal(3, played.Skip(4).Distinct().Count());
        }

        [Fact]
        public void T16_WipersSweepAgainAndAgainUntilTappedAgain()
        {
            InTheCar();
            Do("click thumb_wipers", "wait 5");
            int sweeps = Played("wipers").Length;
            // Five seconds give six to ten sweeps, each logged as a wipers clip start.
            Assert.InRange(sweeps, 6, 10);

            Do("click thumb_wipers", "wait 1.5");
            int last = Played("wipers").Length;
            // Tapping again lets at most two more sweeps finish, after which no more start and the
            // arm rests at angle 0.
            Assert.InRange(last, sweeps, sweeps + 2);
            Do("wait 3");
            Assert.Equal(last, Played("wipers").Length);
            Assert.False(Find<CarWiper>("wipers").IsOpened);
            Assert.Equal(0f, Find("wipers").transform.localEulerAngles.z, 2);
        }

        static GameObject Cargo(string name)
        {
            // The collider lets the test check that stowing disables it and taking the cargo out
            // enables it again.
            var cargo = new GameObject(name);
            cargo.AddComponent<BoxCollider>();
            return cargo;
        }

        [Fact]
        public void T17_TrunkStowsCargoInFreeSlotsAndGivesItBack()
        {
            StartTown();
            var trunk = Find<TrunkController>("cargo");
            var box = Cargo("box");
            // Cargo goes into the first free slot, becomes its child and loses its active
            // collider. Once both slots are used, PutNext returns null.
            var slot = trunk.PutNext(box);
            Assert.Same(Find<TrunkItem>("slot_1"), slot);
            Assert.Same(slot.transform, box.transform.parent);
            Assert.False(box.GetComponent<Collider>().enabled);
            Assert.Equal("slot_2", trunk.PutNext(Cargo("bag")).name);
            Assert.Null(trunk.PutNext(Cargo("crate")));

            var hand = Find("player").transform;
            // Taking cargo out reparents it to the given hand and enables its collider. Asking the
            // same slot again returns null.
            Assert.Same(box, trunk.GetCargo(slot, hand));
            Assert.Same(hand, box.transform.parent);
            Assert.True(box.GetComponent<Collider>().enabled);
            Assert.Null(trunk.GetCargo(slot, hand));
        }

        [Fact]
        public void TrunkSkipsInactiveSlots()
        {
            StartTown();
            var trunk = Find<TrunkController>("cargo");
            // An inactive slot is never filled, leaving one usable slot.
            Find("slot_1").SetActive(false);
            Assert.Equal("slot_2", trunk.PutNext(Cargo("box")).name);
            Assert.Null(trunk.PutNext(Cargo("bag")));
        }

        [Fact]
        public void T18_DrowningOverlayCountsDownUntilThePlayerDrowns()
        {
            StartTown();
            var shown = Do("goto water_area", "wait 3", "show");
            // After 3 seconds in the water the fill is 0.30 and 7.0 seconds remain, matching a
            // 10-second limit.
            Assert.Contains("image drowning_fill: fill 0.30", shown);
            Assert.Contains("text drowning_timer: 7.0", shown);
            Assert.DoesNotContain("drowning", Do("goto spawn_point_1", "show"));

            // 9.9 seconds in the water is not yet drowning, and 10.1 seconds is. The drowned event
            // is logged once.
            Do("goto water_area", "wait 9.9");
            Assert.False(Find<DrowningController>("water").IsPlayerDrowned);
            Do("wait 0.2");
            Assert.True(Find<DrowningController>("water").IsPlayerDrowned);
            Assert.Equal(1, Logged("Analytics: player_drowned"));
        }

        [Fact]
        public void DrowningLeavingTheWaterResetsTheTimer()
        {
            StartTown();
            // Leaving the water resets the timer, so the second six-second stay reads about 6, not
            // 12.
            Do("goto water_area", "wait 6", "goto spawn_point_1", "goto water_area", "wait 6");
            var water = Find<DrowningController>("water");
            Assert.InRange(water.DrowningTimer, 6f, 6.1f);
            Assert.False(water.IsPlayerDrowned);
        }

        [Fact]
        public void T19_BreakableSwapsForFragmentsAndIsRestored()
        {
            StartTown();
            var barrel = Find<Brokable>("barrel");
            var fragments = Find("barrel_fragments").GetComponentsInChildren<BrokenFragment>(true);
            // One short step after the hit, the barrel is hidden and each fragment is active with
            // a Rigidbody.
            barrel.Hit(null, null);
            EngineLoop.Step(0.01f);
            Assert.All(fragments, f => Assert.NotNull(f.GetComponent<Rigidbody>()));
            Assert.False(barrel.gameObject.activeSelf);
            Assert.All(fragments, f => Assert.True(f.gameObject.activeSelf));
            Assert.Contains("Audio: barrel_sound plays barrel_break once", Log);

            // Fragments stay for at least 6 seconds and are gone by 14. Reset then shows the
            // barrel again.
            Do("wait 6");
            Assert.All(fragments, f => Assert.True(f.gameObject.activeSelf));
            Do("wait 8");
            Assert.All(fragments, f => Assert.False(f.gameObject.activeSelf));
            barrel.Reset();
            Assert.True(barrel.gameObject.activeSelf);

            // Reactivating the barrel right after a hit leaves it unbroken with the fragments
            // still hidden.
            barrel.Hit(null, null);
            barrel.gameObject.SetActive(true);
            Assert.False(barrel.IsBroken);
            Assert.All(fragments, f => Assert.False(f.gameObject.activeSelf));
        }
    }
}
