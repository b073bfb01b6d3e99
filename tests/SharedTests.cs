/*
 * Exercises the shared game services through the World host. It covers the ad manager's networks,
 * order, market links and reward callbacks, camera and scene transactions, save and tuning JSON,
 * material painting, the persistent music player, timed and trigger components, sharing, remote
 * settings, the free camera and Play Games auto-connect. Each test either builds its objects
 * directly or starts the game. It then drives time and input with Do and checks the results
 * against the shared Log. The calls counter and Count give callbacks a visible effect. xUnit makes
 * a new instance for each test, so the counter starts at zero every time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using Host;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Tests
{
    public class SharedTests : World
    {
        /// <summary>
        /// Counts how many times Count was invoked as a callback. Tests compare it to the number of
        /// events that should have fired.
        /// </summary>
        int calls;

        void Count() => calls++;

        /// <summary>
        /// Returns a deactivated object, so components added to it get no Awake or OnEnable until
        /// the test calls SetActive(true). This lets the test set their fields first.
        /// </summary>
        static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Counts every log line that contains the text anywhere, so different lines that share the
        /// substring all count.
        /// </summary>
        int Lines(string text) => Log.Count(l => l.Contains(text));

        /// <summary>
        /// A zero delay between ads lets several ShowAd calls in one test succeed back to back.
        /// With the normal cooldown, a call 29.9 seconds after a show is refused.
        /// </summary>
        AdsManagerV2 Ads()
        {
            StartGame();
            AdsManagerV2.Settings.delayBetweenAds = 0f;
            return AdsManagerV2.Instance;
        }

        [Fact]
        public void S1_AdsManagerShowsEachNetworkAndByOrderAndRewardsOnce()
        {
            var ads = Ads();
            // With no type given, the manager uses its network order, so the first show is a
            // UnityAds video.
            Assert.True(ads.ShowAd());
            Do("wait 0");
            Assert.True(ads.ShowAd(AdsType.AdColony));
            Do("wait 0");
            Assert.True(ads.ShowAd(AdsType.Chartboost));
            Assert.True(ads.ShowRewardedVideoWithCallback(AdsType.AdColony, Count));
            // The last assertion expects exactly four show lines. So this refused call adds none,
            // and the rewarded AdColony show before it runs its callback once.
            Assert.False(ads.ShowAd(AdsType.UnityAds));
            Assert.Equal(1, calls);
            Assert.Equal(new[] { "Unity Ads: showing video", "AdColony: show ad in zone zone_gp_interstitial", "Chartboost: show interstitial Default", "AdColony: show ad in zone zone_gp_rewarded" },
                Log.Where(l => l.Contains(": show")));
        }

        [Theory]
        [InlineData(AdsMarket.GooglePlay, "market://search?q=pub:Developer", "market://details?id=com.example.cargame")]
        [InlineData(AdsMarket.Amazon, "amzn://apps/android?s=Developer", "amzn://apps/android?p=com.example.cargame")]
        [InlineData(AdsMarket.AppStore, "itms-apps://itunes.apple.com/developer/id000000000", "itms-apps://itunes.apple.com/app/id000000000")]
        public void S1_MoreGamesAndMarketPagesFollowTheMarket(AdsMarket market, string developer, string app)
        {
            // The market is set after Ads(), so every URL below is built for the market under
            // test.
            var ads = Ads();
            AdsManagerV2.Settings.market = market;
            var helper = ads.gameObject.AddComponent<AdsV2Helper>();
            ads.ShowMoreGames();
            helper.OpenMarketPage();
            helper.OpenDeveloperPage();
            // Expected order is developer, app, developer, matching the three calls above.
            // ShowMoreGames opens the same page as OpenDeveloperPage.
            Assert.Equal(new[] { developer, app, developer }.Select(url => "OpenURL " + url), Log.Where(l => l.StartsWith("OpenURL")));
            // Adding one modulo 3 picks a market other than the current one. So the first
            // MarketObject lists the active market and stays active, and the second lists another
            // and turns itself off when enabled.
            var shown = new[] { market, (AdsMarket)(((int)market + 1) % 3) }.Select(listed =>
            {
                // The object starts inactive so availableMarkets is filled before the component's
                // enable logic reads it.
                var go = Inactive("market");
                go.AddComponent<MarketObject>().availableMarkets.Add(listed);
                go.SetActive(true);
                return go.activeSelf;
            });
            Assert.Equal(new[] { true, false }, shown);
        }

        [Fact]
        public void AdsOrder_WhenTheFirstNetworkCannotShowTheNextIsTried()
        {
            var ads = Ads();
            AdsManagerV2.Settings.market = AdsMarket.Amazon;
            Assert.True(ads.ShowAd());
            // On the Amazon market UnityAds cannot show. failed >= 0 proves that refusal was
            // logged, and it must come before the AdColony show line, proving the manager fell
            // through to the next network in order.
            int failed = Log.IndexOf("Cannot show ad UnityAds. Reason: Video not available (default)");
            Assert.True(failed >= 0 && failed < Log.IndexOf("Showing ad AdColony (default)"));
        }

        [Fact]
        public void RewardCallback_FiresForOneRewardOnly_AndIsDroppedWhenNothingShowsOrTheAdIsSkipped()
        {
            var ads = Ads();
            // A skipped UnityAds result still counts as shown (true), but the callback is never
            // invoked.
            Advertisement.StandInResult = ShowResult.Skipped;
            Assert.True(ads.ShowRewardedVideoWithCallback(AdsType.UnityAds, Count));
            // A null callback is accepted and leaves the counter untouched.
            ads.ShowRewardedVideoWithCallback(AdsType.AdColony, null);
            Assert.Equal(0, calls);
            ads.ShowRewardedVideoWithCallback(AdsType.AdColony, Count);
            // A second rewarded show with no callback leaves calls at 1. So the earlier callback
            // fired for one reward only and was not kept for later ones.
            ads.ShowRewardedVideo(AdsType.AdColony);
            Assert.Equal(1, calls);
            AdsManagerV2.Settings.market = AdsMarket.Amazon;
            // When UnityAds cannot show, the call returns false and its callback is dropped, not
            // carried over to Chartboost below.
            Assert.False(ads.ShowRewardedVideoWithCallback(AdsType.UnityAds, Count));
            Assert.True(ads.ShowRewardedVideo(AdsType.Chartboost));
            Assert.Equal(1, calls);
            // Across the whole test, reward-granted lines plus Chartboost rewarded-video lines
            // must add up to four.
            Assert.Equal(4, Lines("On reward granted True") + Lines("show rewarded video Default"));
        }

        [Fact]
        public void S2_CameraTransactionMovesTheCameraAndCallsBackOnce()
        {
            var camera = new GameObject("camera").AddComponent<Camera>();
            var pose = new GameObject("pose").transform;
            pose.SetPositionAndRotation(new Vector3(1f, 2f, 3f), Quaternion.Euler(0f, 90f, 0f));
            // After 0.2 seconds the move is still under way, so the callback has not fired yet.
            CameraTransaction.Show(camera, pose, 40f, Count);
            Do("wait 0.2");
            Assert.Equal(0, calls);
            Do("wait 0.4");
            // A second transaction aimed at the camera's own transform, with no callback, must not
            // add a call or move the camera off the pose.
            CameraTransaction.Show(camera, camera.transform, 40f);
            Do("wait 0.6");
            // After 1.2 seconds in total, the callback has fired exactly once and the field of
            // view has reached the requested 40.
            Assert.Equal((1, 40f), (calls, camera.fieldOfView));
            Assert.True(pose.position == camera.transform.position && pose.rotation == camera.transform.rotation);
        }

        [Fact]
        public void S3_GameStateSavesAndRoundTripsJson_SceneValuesCarry_FirstLaunchKept()
        {
            StartGame();
            // Captured before saving, to prove that saving and loading other state never rewrites
            // the first launch date.
            long firstLaunch = GameTimer.FirstLaunchDate;
            GameState.Nickname = "Ann";
            string json = GameState.Serialize();
            // The serialized JSON uses the lower-case key nickname. Replacing the value and saving
            // makes Bob the stored nickname.
            Assert.Contains("\"nickname\":\"Ann\"", json);
            GameState.Deserialize(json.Replace("Ann", "Bob")).Save();
            // The value is put before two scene switches, and must still be there to pop
            // afterwards.
            SceneTransaction.Instance.Put("s3", "town");
            Do("click start", "wait 1");
            GlobalEvents.OnIntentToSwitchScene(0);
            Do("wait 1");
            Assert.Equal("Bob", GameState.Nickname);
            Assert.Equal("town", SceneTransaction.Instance.Pop("s3", ""));
            Assert.Equal(firstLaunch, GameTimer.FirstLaunchDate);
        }

        [Fact]
        public void SceneTransaction_ValueOfAnotherTypeGivesTheDefault_PopRemoves()
        {
            // Put returns the store, so calls chain. The second Put overwrites 5 with 6 under the
            // same key.
            var store = SceneTransaction.Instance.Put("n", 5).Put("n", 6);
            // The key holds an int, so reading it as a float gives the default -1 rather than
            // converting it.
            Assert.Equal(-1f, store.GetFloat("n"));
            // Pop returns the stored 6 and removes the key, as HasKey then shows.
            Assert.Equal(6, store.Pop("n", 0));
            Assert.False(store.HasKey("n"));
        }

        [Fact]
        public void S4_TuningStateJsonAndClone_PainterTintsTheCar_NumberShows()
        {
            StartGame();
            // Only Number and ChasisColor are given. The other fields keep their defaults, such as
            // ClirrensFront 0.35.
            var state = TuningState.Create("{\"Number\":\"AB 123\",\"ChasisColor\":2}");
            // The clone is independent: changing its Number leaves the original at AB 123.
            var copy = state.Clone();
            copy.Number = "CD 456";
            Assert.Equal(("AB 123", 2, 0.35f), (state.Number, copy.ChasisColor, copy.ClirrensFront));
            var body = Find<MeshRenderer>("body");
            // ApplyColor returns a red material made from slot 1, and ApplyMaterial puts it back
            // into slot 1 of the body renderer.
            MaterialPainter.ApplyMaterial(MaterialPainter.ApplyColor(body.sharedMaterials[1], Color.red), 1, body);
            Assert.Equal(Color.red, body.sharedMaterials[1].color);
            Find<CarNumber>("number_plate").UpdateNumber(state.Number);
            Assert.Contains("text number_plate: AB 123", Do("show"));
        }

        [Fact]
        public void TuningState_MalformedJsonGivesDefaults()
        {
            // JSON that fails to parse gives a state with all defaults, not an error.
            var state = TuningState.Create("{\"Number\": oops");
            Assert.Equal(("PLAYER", 0.5f), (state.Number, state.GlassTint));
        }

        [Theory]
        [InlineData("OG/MaskedStandart(Specular setup)", "_MaskColor")]
        [InlineData("Custom/CustomStandard (Specular setup)", "_MaskColor")]
        [InlineData("ColorMask/Standard", "_RedColor", "_GreenColor", "_BlueColor", "_AlphaColor")]
        [InlineData("Standard", "_Color")]
        public void MaterialPainter_ShaderDecidesThePaintedProperties(string shader, params string[] properties)
        {
            var material = new Material(Shader.Find(shader));
            // With false, the color is painted onto the given material itself. Without it, a
            // separate material is returned and the source keeps its color, as the next test
            // shows.
            Assert.Same(material, MaterialPainter.ApplyColor(material, Color.green, false));
            Assert.All(properties, p => Assert.Equal(Color.green, material.GetColor(p)));
            // Mask shaders get the color only in their mask properties and keep a white main
            // color. Only Standard paints _Color.
            Assert.Equal(shader == "Standard" ? Color.green : Color.white, material.color);
        }

        [Fact]
        public void MaterialPainter_SharedSwapsTheSlotForAll_PerRendererCopiesIntoItsOwn()
        {
            var common = new Material(Shader.Find("Standard"));
            var paint = MaterialPainter.ApplyColor(common, Color.red);
            var renderers = new[] { "a", "b" }.Select(n => new GameObject(n).AddComponent<MeshRenderer>()).ToArray();
            foreach (var r in renderers)
            {
                r.sharedMaterials = new[] { common };
            }
            // By default only renderers[0] gets the painted material, while the shared common
            // material stays white.
            MaterialPainter.ApplyMaterial(paint, 0, renderers[0]);
            Assert.Equal((Color.red, Color.white), (renderers[0].sharedMaterial.color, common.color));
            Assert.Same(common, renderers[1].sharedMaterial);
            // With true, renderers[1]'s slot 0 is set to the paint material itself.
            MaterialPainter.ApplyMaterial(paint, 0, renderers[1], true);
            Assert.Same(paint, renderers[1].sharedMaterial);
        }

        [Fact]
        public void S5_OneMusicPlayerAcrossScenes_LoopingItsPlaylist_HandedOverOrReplaced()
        {
            StartGame();
            Do("click start", "wait 1");
            GlobalEvents.OnIntentToSwitchScene(0);
            // The 31-second wait runs past the garage clip, so isPlaying below shows the clip
            // looped instead of ending.
            Do("wait 31");
            // Only one manager exists after the scene change, so the player is carried across
            // scenes rather than duplicated.
            var music = Assert.Single(Object.FindObjectsOfType<StaticSoundManager>());
            Assert.Equal(("garage_theme", true), (music.Audio.clip.name, music.Audio.isPlaying));
            music.Stop();
            Do("wait 1");
            Assert.False(music.Audio.isPlaying);
            music.Play();
            Assert.Equal(("garage_theme", true), (music.Audio.clip.name, music.Audio.isPlaying));
            // A newcomer with replace false hands its clip to the existing player and is itself
            // destroyed. The bool check uses Unity's overload, which is false once the object is
            // destroyed.
            var copy = Newcomer("town_theme", false);
            Assert.Equal(("town_theme", true, music), (music.Audio.clip.name, music.Audio.isPlaying, StaticSoundManager.Instance));
            Assert.False(copy);
            // With replace true, the newcomer becomes Instance and the old player is destroyed.
            copy = Newcomer("menu_theme", true);
            Assert.Equal(("menu_theme", true, copy), (copy.Audio.clip.name, copy.Audio.isPlaying, StaticSoundManager.Instance));
            Assert.False(music);
        }

        /// <summary>
        /// Builds a second music manager on an inactive object so overrideLoop, destroyInstance and
        /// musicLoop are set before it enables. The wait lets destruction, which Unity defers to
        /// the end of the frame, take effect.
        /// </summary>
        StaticSoundManager Newcomer(string clip, bool replace)
        {
            var go = Inactive(clip);
            var music = go.AddComponent<StaticSoundManager>();
            (music.overrideLoop, music.destroyInstance, music.musicLoop) = (!replace, replace, new[] { SceneKit.Clip(clip, 9f) });
            go.SetActive(true);
            Do("wait 0");
            return music;
        }

        [Fact]
        public void S6_TimedEventsDisablerAndObjectEventsFireOnTime()
        {
            var go = Inactive("timed");
            var timed = go.AddComponent<TimedEvents>();
            timed.onStart.AddListener(Count);
            timed.onFinish.AddListener(Count);
            go.AddComponent<TimedObjectDisabler>().time = 2f;
            var events = go.AddComponent<ObjectEvents>();
            events.onEnabled.AddListener(Count);
            events.onDisabled.AddListener(Count);
            go.SetActive(true);
            // By 0.9 seconds, onStart and onEnabled have both fired when the object was enabled.
            Do("wait 0.9");
            Assert.Equal(2, calls);
            // onFinish fires between 0.9 and 1.1 seconds, bringing the count to 3.
            Do("wait 0.2");
            Assert.Equal(3, calls);
            // At 2 seconds the disabler deactivates the object, which fires onDisabled for the
            // fourth call.
            Do("wait 1");
            Assert.Equal((4, false), (calls, go.activeSelf));
        }

        [Fact]
        public void TimedPopup_FadesInHoldsFadesOutThenHides()
        {
            var go = Inactive("popup");
            go.AddComponent<TimedPopup>().durationSeconds = 1f;
            // The CanvasGroup is read after TimedPopup is added, and its alpha is the value being
            // faded.
            var group = go.GetComponent<CanvasGroup>();
            go.SetActive(true);
            float[] alphas = new[] { "wait 0.5", "wait 1", "wait 1" }.Select(wait => { Do(wait); return group.alpha; }).ToArray();
            // Sampled at 0.5, 1.5 and 2.5 seconds: halfway in, fully held, halfway out. Rounding
            // to one decimal absorbs frame-step error.
            Assert.Equal(new[] { 0.5f, 1f, 0.5f }, alphas.Select(a => System.MathF.Round(a, 1)));
            Assert.True(go.activeSelf);
            // By 3.2 seconds the fade out has ended and the popup hides its object.
            Do("wait 0.7");
            Assert.False(go.activeSelf);
        }

        [Fact]
        public void TriggerEvents_OnlyCollidersOnAMaskedLayerRaiseTheEvents()
        {
            var zone = new GameObject("zone");
            zone.AddComponent<BoxCollider>().isTrigger = true;
            var events = zone.AddComponent<TriggerEvents>();
            // Only the player layer is in the mask. A body on the car layer passes through without
            // raising either event.
            events.mask = 1 << SceneKit.PlayerLayer;
            events.enter.AddListener(Count);
            // Exit adds 10 and enter adds 1, so the total 11 shows exactly one enter and one exit,
            // both from the player body.
            events.exit.AddListener(() => calls += 10);
            foreach (int layer in new[] { SceneKit.CarLayer, SceneKit.PlayerLayer })
            {
                // Each body is created at the origin inside the trigger, then moved five units up
                // to leave it. The waits give the physics a step to report each change.
                var body = new GameObject("body" + layer) { layer = layer };
                body.AddComponent<Rigidbody>();
                body.AddComponent<BoxCollider>();
                Do("wait 0.1");
                body.transform.position = Vector3.up * 5f;
                Do("wait 0.1");
            }
            Assert.Equal(11, calls);
        }

        [Fact]
        public void S7_ShareTakesAScreenshotAndSharesTextAndStoreLink()
        {
            StartTown();
            Do("click pause", "click share");
            string shot = Path.Combine(Application.persistentDataPath, "screenshot.png");
            Assert.True(File.Exists(shot));
            // The screenshot must be captured before the share activity starts.
            Assert.True(Log.IndexOf("ScreenCapture " + shot) < Log.FindIndex(l => l.EndsWith("startActivity(android.content.Intent)")));
            Assert.Contains("AndroidJavaClass android.net.Uri.parse(file://" + shot + ")", Log);
            // The shared text contains the product name and then, on a new line, the store link
            // for the app.
            Assert.Contains($"AndroidJavaObject android.content.Intent.putExtra(android.intent.extra.TEXT, Download now! Mobile game {Game.ProductName}\nmarket://details?id=com.example.cargame)", Log);
            // Starting the activity is the last Android call, so nothing is sent after the intent
            // is launched.
            Assert.Equal("AndroidJavaObject currentActivity.startActivity(android.content.Intent)", Log.Last(l => l.StartsWith("Android")));
        }

        [Fact]
        public void S8_RemoteSettingsEventReportsTheValueAtEnableAndOnUpdate()
        {
            string file = Path.Combine(Application.persistentDataPath, "remote_settings.json");
            File.WriteAllText(file, "{\"offer\": true}");
            var go = Inactive("remote");
            var remote = go.AddComponent<RemoteSettingsEvent>();
            remote.key = "offer";
            var seen = new List<bool>();
            remote.onSettingsActive.AddListener(seen.Add);
            // Enabling the component reports the current value, true, from the settings file.
            go.SetActive(true);
            File.WriteAllText(file, "{\"offer\": false}");
            // After the file changes, a forced update reports the new value, so exactly two
            // reports are seen in order.
            RemoteSettings.ForceUpdate();
            Assert.Equal(new[] { true, false }, seen);
        }

        [Fact]
        public void S9_ApplicationNameTextShowsTheProductName()
        {
            StartGame();
            // The trailing newline requires the text to be exactly the product name with nothing
            // appended.
            Assert.Contains("text app_name: " + Game.ProductName + "\n", Do("show"));
        }

        [Fact]
        public void S10_FreeCameraFliesWithTheAxes_ShiftDoubles()
        {
            var camera = new GameObject("free").AddComponent<FreeCamera>();
            Input.SetAxis("Vertical", 1f);
            Input.SetAxis("Horizontal", -0.5f);
            Do("wait 1");
            Input.SetKey(KeyCode.LeftShift, true);
            Do("wait 1");
            // Worked example: if the speed is 10.2 per second, the first second moves (-5.1, 0,
            // 10.2). The second, with shift doubling it, moves (-10.2, 0, 20.4), giving (-15.3, 0,
            // 30.6).
            Assert.InRange((new Vector3(-15.3f, 0f, 30.6f) - camera.transform.position).magnitude, 0f, 0.01f);
        }

        [Fact]
        public void S11_PlayerPrefsGPConnectsOnEnableWhenAutoConnectIsSet()
        {
            var games = new GameObject("play_games").AddComponent<PlayGamesInstance>();
            var prefs = new GameObject("prefs").AddComponent<PlayerPrefsGP>();
            foreach (bool auto in new[] { true, false })
            {
                games.autoConnect = auto;
                // Disabling and enabling again re-runs the enable logic. Across both passes,
                // connect is logged only for the pass with autoConnect true.
                prefs.enabled = false;
                prefs.enabled = true;
            }
            Assert.Equal(1, Lines("Play Games: connect"));
        }
    }
}
