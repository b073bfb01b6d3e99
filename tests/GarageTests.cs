using System;
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using RALNEDEX;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class GarageTests : World
    {
        /// <summary>Saves the first launch that many hours ago, as the game stores it, and lets GameTimer read it again.</summary>
        static void SetFirstLaunch(double hoursAgo)
        {
            FirstLaunchCache.SetValue(null, -1L);
            // 36e9 per hour is 3600 seconds times 10^7, a count of 100-nanosecond ticks: 25 hours
            // ago subtracts 9e11 from GameTimer.Now, and a negative hoursAgo puts the first launch
            // in the future.
            ExtendedPrefs.SetLong("first_launch_date".GetHashCode().ToString(), GameTimer.Now - (long)(hoursAgo * 36e9));
        }

        /// <summary>Quits and starts the game again in the same save folder.</summary>
        void Restart()
        {
            Quit();
            StartGame();
        }

        /// <summary>
        /// What show prints for an image tinted white at alpha 0.3, the look of a car that is still
        /// locked; a full-alpha image ends in 1.000 instead.
        /// </summary>
        const string Dimmed = "color RGBA(1.000, 1.000, 1.000, 0.300)";

        [Fact]
        public void G1_CarListShowsEachCarAndOnlyTheChosenModel()
        {
            StartGame();
            var shown = Do("click car_2", "show");
            Assert.Contains("toggle car_2: on", shown);
            // No car_3 line means the list ends at car_2, and thumb_door and dash_speed must not
            // show in the garage.
            Assert.DoesNotContain("car_3", shown);
            Assert.Contains("text engine_type: 1.7 petrol\ntext power: 83\ntext max_speed: 140", shown);
            Assert.Contains("image car_image_0: fill 1.00 color RGBA(1.000, 1.000, 1.000, 1.000)", shown);
            Assert.Contains("image car_image_2: fill 1.00 " + Dimmed, shown);
            Assert.DoesNotContain("thumb_door", shown);
            Assert.DoesNotContain("dash_speed", shown);
            // car_place holds one model per car in list order; with car_2 chosen, only the third
            // child is active.
            var place = Find("car_place").transform;
            Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, place.childCount).Select(i => place.GetChild(i).gameObject.activeSelf));
        }

        [Fact]
        public void G2_SelectCarMakesItThePlayersCar()
        {
            // 25 hours after first launch car_1's time lock is over, while car_2 still shows
            // Locked.
            SetFirstLaunch(25);
            StartGame();
            Assert.Contains("text buy: Locked", Do("click car_2", "show"));
            var shown = Do("click car_1", "show");
            Assert.Contains("button select", shown);
            Assert.DoesNotContain("button start", shown);
            // Selecting swaps select for start, moves the check mark to car_1 and stores
            // limousine; after Restart the same choice is read back.
            shown = Do("click select", "show");
            Assert.Contains("button start", shown);
            Assert.Contains("image check_1", shown);
            Assert.DoesNotContain("image check_0", shown);
            Assert.Equal("limousine", GameState.DefaultCar);
            Restart();
            shown = Do("show");
            Assert.Contains("toggle car_1: on", shown);
            Assert.Contains("image check_1", shown);
            Assert.Contains("button start", shown);
        }

        [Fact]
        public void G3_TimeLockCountsDownThenTheCarIsAvailable()
        {
            // With car_1's lock at 24 hours, 22.5001 hours leaves 1.4999 hours, 5399.64 seconds,
            // printed as 1:29:59.
            SetFirstLaunch(22.5001);
            StartGame();
            Assert.Contains("text lock_timer: 1:29:59", Do("click car_1", "wait 1", "show"));
            // A first launch 25.9999 hours ahead leaves 49.9999 hours, 2 days 1:59:59.64, printed
            // truncated; the timer updates while waiting, without a new click.
            SetFirstLaunch(-25.9999);
            Assert.Contains("text lock_timer: 2 days 1:59:59", Do("wait 1", "show"));
            SetFirstLaunch(24.01);
            // 24.01 hours ends the lock; clicking car_0 and then car_1 shows car_1's panel again,
            // with select and an empty timer.
            var shown = Do("click car_0", "click car_1", "show");
            Assert.Contains("button select", shown);
            Assert.Contains("text lock_timer: \n", shown);
        }

        [Fact]
        public void G4_DonateCarStaysLockedUnpaidAndUnlocksWhenPaid()
        {
            StartGame();
            Assert.Contains("text buy_iap_price: -", Do("click car_2", "show"));
            Assert.Equal("buy_niva", Find<IAPButton>("buy_iap").productId);
            Assert.Contains("text purchase_loading: Purchasing...", Do("click buy_iap", "show"));
            var shown = Do("wait 1", "show");
            Assert.DoesNotContain("purchase_loading", shown);
            Assert.Contains("text buy: Locked", shown);
            Assert.Contains("image car_image_2: fill 1.00 " + Dimmed, shown);
            // Approval holds for the next purchase only, so it is set right before the second
            // click.
            IAPButton.StandInApproveNextPurchase();
            shown = Do("click buy_iap", "wait 1", "show");
            Assert.Contains("button select", shown);
            Assert.DoesNotContain("text buy:", shown);
            // Single picks the one car_image_2 line and checks that its tint is no longer dimmed.
            Assert.DoesNotContain(Dimmed, shown.Split('\n').Single(l => l.StartsWith("image car_image_2")));
        }

        [Fact]
        public void G5_ShopPackUnpaidFailsAndPaidAddsItsMoney()
        {
            StartGame();
            // The loading text shows at once, before the store's answer.
            var shown = Do("click open_shop", "click money_10000", "show");
            Assert.Contains("button shop_ad", shown);
            Assert.Contains("text purchase_loading: Purchasing...", shown);
            shown = Do("wait 1", "show");
            Assert.DoesNotContain("purchase_loading", shown);
            Assert.Contains("text money: 5000", shown);
            IAPButton.StandInApproveNextPurchase();
            // Paid, the pack adds 10000 to the starting 5000, giving 15000, and analytics records
            // the product and its transaction id.
            Assert.Contains("text money: 15000", Do("click money_10000", "wait 1", "show"));
            Assert.Contains(Log, l => l.StartsWith("Analytics: transaction_completed {product=money_10000, transactionId="));
        }

        [Fact]
        public void G6_RewardedAdAddsMoney()
        {
            StartGame();
            Assert.Contains("text money: 6000", Do("click open_shop", "click shop_ad", "show"));
            // The ad raises 5000 to 6000; Assert.Single requires exactly one watch_rewarded_ad
            // line, so the reward is counted once.
            Assert.Single(Log, "Analytics: watch_rewarded_ad");
        }

        [Fact]
        public void G7_MoneyTextFollowsTheBalance()
        {
            StartGame();
            var money = Find<PlayerMoney>("player_money");
            Assert.Contains("text money: 5000", Do("show"));
            // 5000 plus 250 is 5250; GetMoney(1250) returns true and takes 1250 off, leaving 4000.
            money.AddMoney(250);
            Assert.Contains("text money: 5250", Do("show"));
            Assert.True(money.GetMoney(1250));
            Assert.Contains("text money: 4000", Do("show"));
        }

        [Fact]
        public void G8_AcceptedPolicyAndConsentStayHiddenAndReachTheAdNetworks()
        {
            StartGame();
            var shown = Do("show");
            Assert.Contains("button accept_policy", shown);
            Assert.Contains("button accept_consent", shown);
            // Before acceptance consent goes out as not given: AdColony's string is 0 and the gdpr
            // metadata's consent is false.
            Assert.Equal((true, "0"), (AdColony.Ads.Options.GdprRequired, AdColony.Ads.Options.GdprConsentString));
            Assert.Equal("false", Advertisement.GetMetaData("gdpr").Get("consent"));
            Do("click accept_policy", "click accept_consent");
            // Acceptance must survive a restart: the buttons stay hidden and consent becomes 1 and
            // true.
            Restart();
            shown = Do("show");
            Assert.DoesNotContain("accept_policy", shown);
            Assert.DoesNotContain("accept_consent", shown);
            Assert.Equal((true, "1"), (AdColony.Ads.Options.GdprRequired, AdColony.Ads.Options.GdprConsentString));
            Assert.Equal("true", Advertisement.GetMetaData("gdpr").Get("consent"));
        }

        [Fact]
        public void G9_GarageCameraSpinsAndADragTurnsItAndPausesTheSpin()
        {
            StartGame();
            var camera = Find("garage_camera").transform;
            float yaw = camera.eulerAngles.y;
            Do("wait 0.5");
            // The precision argument of 1 compares the angles rounded to one decimal place; half a
            // second of idle spin must move the yaw.
            Assert.NotEqual(yaw, camera.eulerAngles.y, 1);
            // After a drag of -1000 on y the pitch reads 30 degrees; the yaw then holds for a
            // second and changes again within the next 1.5.
            Do("drag garage_drag 0 -1000", "wait 3");
            Assert.Equal(30f, camera.eulerAngles.x, 1);
            yaw = camera.eulerAngles.y;
            Do("wait 1");
            Assert.Equal(yaw, camera.eulerAngles.y, 1);
            Do("wait 1.5");
            Assert.NotEqual(yaw, camera.eulerAngles.y, 1);
        }

        [Fact]
        public void G10_StartLoadsTheTownShowingProgressTo100()
        {
            StartGame();
            var text = Find<SceneLoaderCanvas>("scene_loader").progressText;
            var seen = new List<string>();
            Action<float> record = _ => seen.Add(text.text);
            SceneLoader.onSceneLoadingProgressChanged += record;
            var shown = Do("click start", "show");
            Do("wait 1");
            // The event is static, so the handler is removed to keep it from running in later
            // tests.
            SceneLoader.onSceneLoadingProgressChanged -= record;
            Assert.Contains("text loading_progress: 0%", shown);
            Assert.Equal("0%", seen.First());
            Assert.Equal("100%", seen.Last());
            shown = Do("show");
            Assert.StartsWith("scene Town", shown);
            Assert.DoesNotContain("loading_progress", shown);
        }

        [Fact]
        public void G11_GarageCarShowsItsSavedTuning()
        {
            // Saved before StartGame so the garage reads it while building; chassis color 2 and
            // wheel color 1 come out as the colors asserted below.
            PlayerPrefs.SetString("sedan_tuning", new TuningState { ChasisColor = 2, WheelColor = 1, Number = "A123BC" }.Serialize());
            StartGame();
            Assert.Contains("text number_plate: A123BC", Do("show"));
            Assert.Equal(new Color(0.1f, 0.2f, 0.8f, 1f), Find<MeshRenderer>("body").materials[1].color);
            Assert.Equal(new Color(0f, 0f, 0f, 1f), Find<MeshRenderer>("wheel").materials[0].color);
        }

        [Theory]
        [InlineData(LockType.NONE, false, 24f, false, true)]
        [InlineData(LockType.MONEY, false, 24f, false, false)]
        [InlineData(LockType.DONATE, false, 24f, false, false)]
        [InlineData(LockType.AD, false, 24f, false, false)]
        [InlineData(LockType.AD, false, 24f, true, true)]
        [InlineData(LockType.MONEY, true, 24f, false, false)]
        [InlineData(LockType.MONEY, true, 23f, false, true)]
        public void CarState_AvailableByLockType(LockType lockType, bool unlockByTime, float lockHours, bool unlocked, bool available)
        {
            // 23.5 hours after first launch a 24-hour lock has half an hour left, while a 23-hour
            // one is over; without unlockByTime only NONE, or a car set Available, counts.
            SetFirstLaunch(23.5);
            var car = new CarState { id = "test_car", lockType = lockType, unlockByTime = unlockByTime, lockHours = lockHours };
            if (unlocked)
            {
                car.Available = true;
            }
            Assert.Equal(available, car.Available);
        }

        [Fact]
        public void PlayerMoney_RefusesSpendingMoreThanTheBalance()
        {
            StartGame();
            var money = Find<PlayerMoney>("player_money");
            // 5001 is one more than the balance and is refused with the balance untouched; exactly
            // 5000 is allowed and leaves 0, after which even 1 is refused.
            Assert.False(money.GetMoney(5001));
            Assert.Contains("text money: 5000", Do("show"));
            Assert.True(money.GetMoney(5000));
            Assert.False(money.GetMoney(1));
            Assert.Contains("text money: 0", Do("show"));
        }

        [Theory]
        [InlineData("money_550000", "555000", false, false)]
        [InlineData("no_ads", "5000", false, false)]
        [InlineData("buy_niva", "5000", true, true)]
        public void Purchase_GrantsByProductIdOnlyWhenPaid(string product, string money, bool adsOn, bool nivaUnlocked)
        {
            StartGame();
            var niva = CarSettings.Instance.FindCarByProductId("buy_niva");
            // buy_niva is bought through car_2's buy_iap button, which is on screen only after
            // car_2 is clicked.
            var click = "click " + (product == "buy_niva" ? "buy_iap" : product);
            // The first, unpaid attempt must change nothing: money stays 5000, ads stay on and the
            // niva stays locked.
            Do("click car_2", "click open_shop", click, "wait 1");
            Assert.Contains("text money: 5000", Do("show"));
            Assert.True(AdsSettingsV2.AdsEnabled);
            Assert.False(niva.Available);
            IAPButton.StandInApproveNextPurchase();
            // Paid, money_550000 turns 5000 into 555000, no_ads turns ads off and buy_niva unlocks
            // the car, each leaving the other two results unchanged.
            Assert.Contains("text money: " + money, Do(click, "wait 1", "show"));
            Assert.Equal(adsOn, AdsSettingsV2.AdsEnabled);
            Assert.Equal(nivaUnlocked, niva.Available);
        }

        [Fact]
        public void RewardedAd_GrantsNothingWhenNoAdCouldBeShown()
        {
            // Set before the game starts, so none of the three networks can show the shop's ad.
            AdColony.Ads.StandInNoFill = Chartboost.StandInNoFill = Advertisement.StandInNoFill = true;
            StartGame();
            Assert.Contains("text money: 5000", Do("click open_shop", "click shop_ad", "show"));
            Assert.DoesNotContain("Analytics: watch_rewarded_ad", Log);
            Assert.Contains("Cannot show ad Chartboost. Reason: Video not available (rewarded)", Log);
        }
    }
}
