/*
 * Builds the garage scene (build index 0) in code when it loads. It sets up the timer and music, a
 * camera orbiting the car place, the menu car manager, and a canvas with the app name, a drag
 * area, money, the shop with its purchase buttons, the car toggles, the menu panels and the two
 * privacy dialogs. Components are linked by assigning their fields and adding listeners for their
 * events. Common adds the ads, analytics and loading screen, and the town scene uses it too.
 */
using RALNEDEX;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>The garage (build index 0): car choice, shop, money, privacy and the start of a drive.</summary>
    public static class GarageScene
    {
        /// <summary>
        /// Each string is both the button's object name and the product id it sells.
        /// </summary>
        public static readonly string[] MoneyPacks = { "money_10000", "money_22500", "money_35000", "money_75000", "money_200000", "money_550000", "no_ads" };

        public static void Build()
        {
            Add<GameTimer>("game_timer");
            var music = Add<StaticSoundManager>("music");
            music.musicLoop = new[] { Clip("garage_theme", 30f), Clip("garage_theme_2", 30f) };

            var carPlace = Obj("car_place").transform;
            // The camera orbits car_place at distance 6 with yStart 20. Drags on garage_drag turn
            // it through orbit.OnDrag.
            var orbit = Add<MouseOrbitImproved>("garage_camera");
            orbit.gameObject.AddComponent<Camera>();
            orbit.target = carPlace;
            orbit.distance = 6f;
            orbit.yStart = 20;
            var menu = Add<MenuCarManager>("menu_car_manager");
            menu.carPlace = carPlace;

            var canvas = Obj("garage_canvas").transform;
            Add<ApplicationNameText>("app_name", canvas);
            DragArea("garage_drag", canvas, orbit.OnDrag);

            var money = Add<PlayerMoney>("player_money", canvas);
            money.defaultMoney = 5000;
            // The money label's text is set directly by each onMoneyUpdate.
            money.onMoneyUpdate.AddListener(Setter<string>(Label("money", canvas), nameof(Text.text)));

            var shop = Add<ShopBehaviour>("shop_behaviour", canvas);
            shop.gui = Group("shop", canvas);
            shop.purchaseLoader = Group("purchase_loader", canvas);
            Label("purchase_loading", shop.purchaseLoader.transform, "Purchasing...");
            Button("open_shop", canvas, shop.ShowShop);
            Button("close_shop", shop.gui.transform, shop.gui.Hide);
            // The rewarded ad is requested with the argument 1000.
            Button("shop_ad", shop.gui.transform, () => shop.ShowRewardedAd(1000));
            foreach (var pack in MoneyPacks)
            {
                IapButton(pack, shop.gui.transform).productId = pack;
            }

            var ui = Add<MainMenuUI>("main_menu", canvas);
            ui.carToggleGroup = Add<ToggleGroup>("car_toggles", canvas);
            // Every toggle goes into the same ToggleGroup, so at most one car toggle is on at a
            // time.
            for (int i = 0; i <= CarSettings.Instance.cars.Count; i++)
            {
                var toggle = Toggle("car_" + i, ui.carToggleGroup.transform, null, ui.carToggleGroup);
                // The background (dimmed for a locked car), the icon, and the player's-car checkmark.
                toggle.targetGraphic = Add<Image>("car_image_" + i, toggle.transform);
                toggle.graphic = Add<Image>("car_icon_" + i, toggle.transform);
                // The checkmark group holds an Image and is handed to CarToggleHolder as the
                // default-car checkmark.
                var check = Group("check_" + i, toggle.transform);
                check.gameObject.AddComponent<Image>();
                toggle.gameObject.AddComponent<CarToggleHolder>().defaultCarCheckmark = check;
            }
            ui.selectCarButton = Group("select_group", canvas);
            Button("select", ui.selectCarButton.transform, menu.MarkCarAsDefault);
            ui.buyCarLabel = Group("buy_label", canvas);
            Label("buy", ui.buyCarLabel.transform, "Locked");
            // Unlike the shop packs, this button gets no productId here.
            ui.iAPButton = IapButton("buy_iap", ui.buyCarLabel.transform);
            ui.tuningButton = Group("tuning_group", canvas);
            // The tuning button is built without a click listener.
            Button("tuning", ui.tuningButton.transform);
            ui.startButton = Group("start_group", canvas);
            // Loads build index 1 in Single mode, which replaces the garage. The two flags are
            // passed as they stand.
            Button("start", ui.startButton.transform, () => SceneLoader.LoadScene(1, true, true, LoadSceneMode.Single));
            ui.lockTimerText = Label("lock_timer", canvas);
            ui.engineTypeText = Label("engine_type", canvas);
            ui.powerText = Label("power", canvas);
            ui.maxSpeedText = Label("max_speed", canvas);
            // The privacy policy panel starts inactive.
            ui.privacyPolicy = Group("privacy_policy", canvas, false);
            Button("accept_policy", ui.privacyPolicy.transform, ui.OnPrivacyPolicyAccepted);

            var consent = Add<PrivacyPolicyUI>("privacy_consent", canvas);
            consent.ui = Obj("consent", canvas);
            Button("accept_consent", consent.ui.transform, consent.OnGDPRAccepted);

            // The garage shows ads AT_START, while the town passes PERIODICALLY.
            Common(canvas, AdsShower.AdShowType.AT_START);
        }

        /// <summary>
        /// Each IAP button has a Button, an IAPButton whose price label starts as "-", and a
        /// ShopButton, all on one object.
        /// </summary>
        static IAPButton IapButton(string name, Transform parent)
        {
            var button = Add<Button>(name, parent).gameObject;
            var iap = button.AddComponent<IAPButton>();
            iap.priceText = Label(name + "_price", button.transform, "-");
            button.AddComponent<ShopButton>();
            return iap;
        }

        /// <summary>What both scenes hold: ads, analytics and the loading screen.</summary>
        public static void Common(Transform canvas, AdsShower.AdShowType ads)
        {
            // Ad objects, analytics and the loader are top-level objects, while the loader's UI
            // goes under the given canvas.
            var shower = Add<AdsShower>("ads_shower");
            shower.type = ads;
            Add<UnityAnalyticsManager>("analytics");
            var loader = Add<SceneLoaderCanvas>("scene_loader", canvas);
            var loading = Group("loading", loader.transform, false);
            loader.progressText = Label("loading_progress", loading.transform);
            // The loading group starts hidden and then shows and hides with the loader's state
            // events.
            loader.onSceneLoadingStateChanged.AddListener(loading.SetVisible);
        }
    }
}
