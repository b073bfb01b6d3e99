/*
 * Drives the town scene through the host's click, key, focus and wait commands. It checks pause
 * and back handling, restart and garage loading, settings that survive a new run, when and in what
 * order interstitial ads show, and the analytics lines that gameplay events produce. Shown and
 * Analytics filter the shared Log by prefix, keeping log order, so assertions compare ordered
 * lists of just those lines. Most town tests first click close_settings, because the settings
 * panel opens on first launch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNEDEX;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>Pause and back, restart, settings, interstitial ads and analytics in the town.</summary>
    public class TownServicesTests : World
    {
        string[] Shown() => Log.Where(l => l.StartsWith("Showing ad")).ToArray();

        string[] Analytics() => Log.Where(l => l.StartsWith("Analytics:")).ToArray();

        /// <summary>The program ends and starts again on the same saved data, then goes to the town.</summary>
        void RestartProgram()
        {
            Quit();
            StartTown();
        }

        [Fact]
        public void T20_PauseStopsTimeAndBackClosesTheTopPanel()
        {
            StartTown();
            // Escape with settings open over the pause menu closes only the top panel. The pause
            // menu stays, time stays frozen and the volume stays lowered to 0.2.
            var paused = Do("click close_settings", "click pause", "click open_settings", "key Escape", "show");
            Assert.Contains("button resume", paused);
            Assert.DoesNotContain("close_settings", paused);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0.2f, AudioListener.volume);

            // A second Escape closes the pause menu and restores full time scale and volume.
            Assert.DoesNotContain("button resume", Do("key Escape", "show"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1f, AudioListener.volume);

            // Losing and regaining focus brings the pause menu back and freezes time again.
            Assert.Contains("button resume", Do("focus false", "focus true", "show"));
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void T21_RestartReloadsTheTownWithItsProgressAndLogsIt()
        {
            StartTown();
            var town = Get<GameController>();
            var progress = new List<float>();
            Action<float> onProgress = progress.Add;
            // The handler is removed after the load so it cannot keep collecting progress in later
            // tests.
            SceneLoader.onSceneLoadingProgressChanged += onProgress;
            var loading = Do("click close_settings", "click pause", "click restart", "show");
            Do("wait 0.2");
            SceneLoader.onSceneLoadingProgressChanged -= onProgress;

            Assert.Contains("text loading_progress: 0%", loading);
            Assert.Equal(100f, progress.Last());
            // The old GameController is destroyed by the reload, so Unity's bool check is false.
            Assert.False(town);
            var fresh = Do("show");
            Assert.StartsWith("scene Town", fresh);
            Assert.DoesNotContain("loading_progress", fresh);
            Assert.DoesNotContain("button resume", fresh);
            // The restart began from a paused, frozen game, yet the new town runs at normal time.
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("Analytics: restart_pressed", Log);
        }

        [Fact]
        public void T21_PauseMenuLeadsToTheGarageWithThePlayersCarAndStartGoesBack()
        {
            StartTown();
            // The four extra shows step the loader until it reports 100%, and the next show finds
            // the garage.
            var loading = Do("click close_settings", "click pause", "click garage", "show", "show", "show", "show");
            Assert.Contains("text loading_progress: 100%", loading);
            var garage = Do("show");
            Assert.StartsWith("scene Garage", garage);
            // The garage selects the player's own car and shows its engine type.
            Assert.Contains("toggle car_0: on", garage);
            Assert.Contains("text engine_type: 1.6 petrol", garage);
            Assert.StartsWith("scene Town", Do("click start", "wait 1", "show"));
        }

        [Fact]
        public void Host_CommandsThatCannotApplyOnFootAnswerPlainly()
        {
            StartTown();
            // On foot, commands that need a car or a control fail with an ArgumentException whose
            // message is checked word for word.
            Assert.Equal("not in a car", Assert.Throws<ArgumentException>(() => Do("gas 1")).Message);
            Assert.Equal("horn is not a button or toggle", Assert.Throws<ArgumentException>(() => Do("click horn")).Message);
        }

        [Fact]
        public void T22_SettingsShowOnFirstLaunchAndReachTheGameOnClose()
        {
            StartTown();
            Assert.Contains("button close_settings", Do("show"));
            // Each change must reach the game when the panel closes. The expected values below are
            // what these slider positions and toggles map to.
            Do("click damage", "click transmission", "slide fps_look 10", "slide car_controls 1", "click quality_1", "click close_settings");

            Assert.False(Get<RCC_CarControllerV3>().useDamage);
            Assert.False(RCC_Settings.Instance.autoReverse);
            Assert.Equal(2.2f, FPSController.AimSenstivity, 3);
            Assert.Equal(0.4f, RCC_Settings.Instance.UIButtonSensitivity, 3);
            Assert.Equal(0.4f, RCC_Settings.Instance.gyroSensitivity, 3);
            Assert.Equal(1, QualitySettings.GetQualityLevel());
        }

        [Fact]
        public void Settings_AreKeptAfterTheProgramStartsAgain()
        {
            StartTown();
            Do("click damage", "click transmission", "slide fps_look 10", "slide car_controls 1", "click close_settings");
            // After a new run the panel stays closed, because this is no longer a first launch.
            // The values are read back from the reopened settings panel.
            RestartProgram();

            Assert.DoesNotContain("close_settings", Do("show"));
            var settings = Do("click pause", "click open_settings", "show");
            Assert.Contains("toggle damage: off", settings);
            Assert.Contains("toggle transmission: on", settings);
            Assert.Contains("slider fps_look: 10.00", settings);
            Assert.Contains("slider car_controls: 1.00", settings);
        }

        [Fact]
        public void T24_AdsShowAtStartPeriodicallyAndOnDemandInTheNetworkOrder()
        {
            StartGame();
            // No ad is shown in the first 29 seconds after start.
            Do("wait 29");
            Assert.Empty(Shown());
            Do("wait 2", "click start", "wait 1", "click close_settings", "wait 30", "wait 60");
            // At least one request in order mode was refused because the cooldown had not passed,
            // while the three networks still showed once each in order.
            Assert.Contains(Log, l => l.StartsWith("Cannot show ad USE_ORDER. Reason: Time to show ad is"));
            Assert.Equal(new[] { "Showing ad UnityAds (default)", "Showing ad AdColony (default)", "Showing ad Chartboost (default)" }, Shown());

            Do("wait 31");
            // After the cooldown, a manual request wraps around the order back to UnityAds.
            AdsShower.Instance.ShowAd();
            Assert.Equal(4, Shown().Length);
            Assert.Equal("Showing ad UnityAds (default)", Shown().Last());
        }

        [Fact]
        public void ShowAd_IsRefusedDuringTheCooldownAndRotatesThroughTheOrder()
        {
            StartGame();
            // The ads_shower object is turned off so its timed shows do not mix with the manual
            // calls.
            Find("ads_shower").SetActive(false);
            var ads = AdsManagerV2.Instance;
            for (int i = 0; i < 4; i++)
            {
                Assert.True(ads.ShowAd());
                // 29.9 seconds is still inside the cooldown. The further 0.2 seconds passes it, so
                // every fourth call rotates back to the first network.
                Do("wait 29.9");
                Assert.False(ads.ShowAd());
                Do("wait 0.2");
            }
            Assert.Equal(new[] { "UnityAds", "AdColony", "Chartboost", "UnityAds" }.Select(n => "Showing ad " + n + " (default)"), Shown());
        }

        [Fact]
        public void Ads_NoneAfterANoAdsPurchase()
        {
            StartGame();
            // The next purchase is approved, so the no_ads button completes a purchase that
            // disables ads.
            IAPButton.StandInApproveNextPurchase();
            Do("click open_shop", "click no_ads", "wait 1", "click close_shop", "click start", "wait 31");
            Assert.Empty(Shown());
            Assert.Contains("Cannot show ad USE_ORDER. Reason: Ads disabled. Check ads settings. (default)", Log);
        }

        [Fact]
        public void T25_GameplayEventsAndTheShareButtonAreLoggedWithTheirParameters()
        {
            StartTown();
            Do("click close_settings", "click thumb_door_FL", "wait 1.5", "click thumb_radio", "click thumb_radio", "click thumb_radio",
                "click enter", "click horn", "goto pickup_area", "wait 0.1", "click pause", "click share");
            var logged = Analytics();
            Assert.Contains("Analytics: car_music {car=sedan, playing=False}", logged);
            Assert.Contains("Analytics: car_music {car=sedan, playing=True}", logged);
            Assert.Contains("Analytics: car_horn {car=sedan}", logged);
            Assert.Contains("Analytics: world_item_pickup {item=PoliceBlinkerPickup}", logged);
            // The share from the pause menu is logged last and carries pause_menu as its argument.
            Assert.Equal("Analytics: share_pressed {arg=pause_menu}", logged.Last());
        }

        [Fact]
        public void Analytics_EventsWithoutACarOrParametersAreLogged()
        {
            StartGame();
            var mission = new GameObject("mission").AddComponent<Mission>();
            mission.missionID = "m0";
            // A radio with no car gives car=- in its log line. Events without parameters log only
            // their name.
            var radio = new GameObject("radio", typeof(AudioSource)).AddComponent<MusicPlayer>();
            GlobalEvents.OnMissionStart(mission);
            GlobalEvents.OnCarMusic(radio, true);
            GlobalEvents.OnRefuelCarInGasStation();
            GlobalEvents.OnWatchedRefuelReward();
            GlobalEvents.OnPlayerDrowned();
            Assert.Equal(new[] { "Analytics: mission_start {mission=m0}", "Analytics: car_music {car=-, playing=True}",
                "Analytics: refuel_gas_station", "Analytics: refuel_video", "Analytics: player_drowned" }, Analytics());
        }

        [Theory]
        [InlineData(true, true, "Analytics: mission_complete {mission=m1, victim_helped=True}")]
        [InlineData(false, false, "Analytics: mission_fail {mission=m1}")]
        public void MissionEnd_IsLoggedWithItsResultAndVictimHelped(bool victim, bool success, string expected)
        {
            StartGame();
            var go = new GameObject("mission");
            var mission = victim ? go.AddComponent<VictimMission>() : go.AddComponent<Mission>();
            mission.missionID = "m1";
            // A VictimMission at the HELP_VICTIM stage logs victim_helped=True when it completes.
            // A plain Mission that fails logs only its id.
            if (victim)
            {
                ((VictimMission)mission).stage = VictimMission.MissionState.HELP_VICTIM;
            }
            GlobalEvents.OnMissionEnd(mission, success);
            Assert.Equal(new[] { expected }, Analytics());
        }
    }
}
