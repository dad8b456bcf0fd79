/*
 * Runs the sniper rifle store screen. The player steps through the rifles in a
 * SniperRifleSelection, sees each rifle's stats, level and price read from an XML stats file in
 * streaming assets, and can buy, upgrade and equip rifles. Start loads the XML and wires up the
 * displayer's zoom and change-lock events. Show starts an asynchronous product fetch from
 * StoreInterface, and the state that fetch ends in decides whether Update lets the player browse.
 * After each step Update counts down a short delay, then calls UpdateWeaponScreen, which rebuilds
 * texts and price views and sets the targets the stat sliders ease toward. Real-money purchases go
 * through BuyStoreProductsCoroutine, while cash and ruby purchases and all upgrades are settled at
 * once in UpdgradeBuyClicked.
 */
using System.IO;
using System.Xml;
using UnityEngine;
using System.Collections;
using tactical.misc;
using tactical.misc.message;
using tactical.sound;
using tactical.gamemode;
using tactical.objects.weapons;
using tactical.storeandaccount;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;
using System.Globalization;

namespace tactical.menu
{
    /// <summary>
    /// Expects a Menu on the same GameObject, and optionally a WeaponEffectHandler, both fetched in
    /// Start. The Menu's IsOpen flag gates first-time setup, the swipe hint and swiping in Update.
    /// </summary>
    public class SniperRifleStore : MonoBehaviour
    {
        /// <summary>
        /// The current state of the IAPStore
        /// </summary>
        private enum IAPStoreState
        {
            /// <summary>
            /// This is the default value of currentStoreState. Until Show runs, Update accepts no
            /// rifle changes from keys, buttons or swipes.
            /// </summary>
            STORE_IDLE = 0,
            /// <summary>
            /// Set by Show while GetStoreProductsCoroutine waits on the backend. Browsing stays
            /// blocked in this state.
            /// </summary>
            STORE_GET_PRODUCTS,
            STORE_AVAILABLE,
            /// <summary>
            /// Set while BuyStoreProductsCoroutine runs. Each of that coroutine's three result
            /// branches returns the store to STORE_AVAILABLE.
            /// </summary>
            STORE_BUY_PRODUCT,
            /// <summary>
            /// Both negative states still allow browsing in Update. In these states products is
            /// null, so real-money prices fall back to the XML Money value.
            /// </summary>
            STORE_EMPTY = -1,
            STORE_ERROR = -2,
        }

        /// <summary>
        /// Holds the stat sliders, stat texts, name text and equip button. UpdateWeaponScreen fills
        /// them and Update animates the sliders.
        /// </summary>
        [SerializeField] private WeaponStoreContainer weaponContainer;
        [SerializeField] private Transform weaponViewPosition;
        /// <summary>
        /// Shows the 3D rifle. Its zoom and change-lock events are subscribed in Start, and this
        /// class calls its OnStartChangingWeapon and OnUpgrade.
        /// </summary>
        [SerializeField] private SniperRifleDisplayer rifleDisplayer;
        /// <summary>
        /// UpdateWeaponScreen hides this once a rifle reaches level 11, so no further upgrade can
        /// be bought.
        /// </summary>
        [SerializeField] private GameObject upgradeGroup;
        [SerializeField] private Text upgradeBuyText;
        //this deals with weapons that only encounter 1 resource type payment method
        [SerializeField] private GameObject singleResourceView;
        /// <summary>
        /// Shows a cash or ruby amount. singleCashPriceImage or singleDiamondPriceImage is turned
        /// on beside it to mark which one.
        /// </summary>
        [SerializeField] private Text singleResourceText;
        /// <summary>
        /// Shows the currency code and price when the rifle is sold for real money.
        /// </summary>
        [SerializeField] private Text singleMoneyText;
        [SerializeField] private GameObject singleCashPriceImage;
        [SerializeField] private GameObject singleDiamondPriceImage;
        //this deals with weapons that only encounter 2 resource type payment method
        [SerializeField] private GameObject doubleResourceView;
        [SerializeField] private Text doubleCashText;
        [SerializeField] private Text doubleDiamondText;
        //effects
        [SerializeField] private GameObject swipeLeftButton;
        [SerializeField] private GameObject swipeRightButton;
        [SerializeField] private GameObject swipeCanvas;
        /// <summary>
        /// While this store is open, the swipe hint is not hidden by Update.
        /// </summary>
        [SerializeField] private Menu softBoostStore;
        /// <summary>
        /// Each effect has a paired light. Update slides that light from lightStartPoint to
        /// lightEndPoint and fades it in and out over the matching light time.
        /// </summary>
        [SerializeField] private ParticleSystem upgradeEffect;
        [SerializeField] private Light upgradeLight;
        [SerializeField] private ParticleSystem upgradeMaxEffect;
        [SerializeField] private Light upgradeMaxLight;
        [SerializeField] private ParticleSystem buyEffect;
        [SerializeField] private Light buyLight;
        [SerializeField] private TopMenu defaultTopMenu;
        [SerializeField] private TopMenu weaponDisplayTopMenu;
        [SerializeField] private Transform lightStartPoint;
        [SerializeField] private Transform lightEndPoint;
        /// <summary>
        /// Durations in seconds of the light sweep after a purchase, a normal upgrade and the final
        /// upgrade to level 11.
        /// </summary>
        [SerializeField] private float lightBuyTime;
        [SerializeField] private float lightUpgradeTime;
        [SerializeField] private float lightMaxUpgradeTime;
        /// <summary>
        /// Setting this starts a light sweep by storing the duration in both fields. Update counts
        /// down only lightTimerValue, so lightStartTime keeps the full length as the denominator of
        /// the progress fraction.
        /// </summary>
        private float LightTimer
        {
            get { return lightTimerValue; }
            set
            {
                lightTimerValue = value;
                lightStartTime = value;
            }
        }
        private float lightTimerValue;
        private float lightStartTime;
        /// <summary>
        /// Inspector intensities captured in Start. The sweep scales them by a 0 to 1 factor
        /// without losing the base value.
        /// </summary>
        private float upgradeLightDefaultIntensity;
        private float upgradeMaxLightDefaultIntensity;
        private float buyLightDefaultIntensity;
        private SniperRifleSelection rifleSelection;
        /// <summary>
        /// Index into rifleSelection.WeaponSelectionArray of the rifle on screen. The clamps in
        /// Update keep it within 0 to numWeapons - 1.
        /// </summary>
        public int currentWeapon { get; set; }
        private WeaponScriptableObject weaponDesc;
        private MenuTutorial menuTutorial;

        /// <summary>
        /// Prices of the next purchase or upgrade for the shown rifle. UpdateWeaponScreen sets them
        /// and UpdgradeBuyClicked reads them; 0 means that resource is not charged.
        /// </summary>
        private int currentCashPrice;
        private int currentDiamondPrice;
        /// <summary>
        /// Positive only for an unowned rifle that has a Money value or a store price.
        /// UpdateWeaponScreen zeroes it for owned rifles, which keeps upgrades on the cash and ruby
        /// path.
        /// </summary>
        private float currentRealMoneyPrice;

        /// <summary>
        /// Used in UpdateWeaponScreen's preview test: once the level index reaches 10, no
        /// next-level difference is shown.
        /// </summary>
        private const int maxStatsLevel = 10;
        private int numWeapons;
        /// <summary>
        /// Scale references computed from the XML at the end of UpdateWeaponScreen. Each slider
        /// shows the current rifle's value as a fraction of these.
        /// </summary>
        private float clipMaxValue;
        private float damageMaxValue;
        private float reloadMaxValue;
        /// <summary>
        /// Taken from the worst rifle's first Stats node plus 0.3. It is the zero end of the reload
        /// slider, and reloadMaxValue is the full end.
        /// </summary>
        private float reloadMinValue;
        private float zoomMaxValue;

        /// <summary>
        /// The shown rifle's values after tech modifiers. Update eases the sliders toward them.
        /// </summary>
        private float clipTargetValue;
        private float damageTargetValue;
        private float reloadTargetValue;
        private float zoomTargetValue;

        /// <summary>
        /// Read from GamePlayerStats.weaponLevels, where 0 means not owned. UpdateWeaponScreen
        /// clamps it to 1..11 and then subtracts one, so afterwards it holds the level slider value
        /// 0..10.
        /// </summary>
        private int playerWeaponLevel;

        private MenuManager menuManager;
        private Menu myMenu;

        /// <summary>
        /// Cleared on the first frame the menu is open, so Update opens the mini menus and builds
        /// the screen only once.
        /// </summary>
        private bool firstTimeOpen = true;
        /// <summary>
        /// The rifle's Id attribute from the XML, used as the product id when looking up its IAP
        /// product.
        /// </summary>
        private string currentWeaponId = string.Empty;

        /// <summary>
        /// Toggled by the displayer's enable and disable events. It gates swiping only, not the A/D
        /// keys or the arrow buttons.
        /// </summary>
        private bool canChangeWeapon = true;

        private bool changeWeaponValue;
        /// <summary>
        /// True while a step between rifles is in progress. Setting it true restarts
        /// changeWeaponTimer at changeWeaponDuration, and Update rebuilds the screen when that
        /// timer runs out.
        /// </summary>
        private bool changeWeapon
        {
            get { return changeWeaponValue; }
            set
            {
                changeWeaponValue = value;
                if (value)
                {
                    changeWeaponTimer = changeWeaponDuration;
                }
            }
        }

        /// <summary>
        /// Seconds between the start of a rifle step and the screen refresh. The same value is
        /// passed to rifleDisplayer.OnStartChangingWeapon.
        /// </summary>
        private float changeWeaponDuration = 0.3f;
        private float changeWeaponTimer;

        private Vector3 maxScale = new Vector3(0, 0, 0);

        /// <summary>
        /// Set by ChangeWeaponLeft and ChangeWeaponRight, and read on the next frame in which
        /// Update accepts input.
        /// </summary>
        private bool shouldChangeRight;
        private bool shouldChangeLeft;

        private WeaponEffectHandler effectHandler;
        private bool isZoomedIn;

        private Image[] activeImages;

        private bool theFrameAfter;
        private float currentIdleTime;

        private bool goBackToOriginalRotation;

        private BoxCollider currentRifleScaleCollider;

        /// <summary>
        /// Names of XML elements under data whose stats set the top and bottom of the slider
        /// scales.
        /// </summary>
        private readonly string bestWeaponName = "Prototype2";
        private readonly string worstWeaponName = "Hunter";

        private Camera weaponCam;

        /// <summary>
        /// Every Menu under this object, inactive ones included. They are opened or closed together
        /// on first open and by the zoom handlers.
        /// </summary>
        private Menu[] allMiniMenus;

        #region IAP STORE VARS
        /// <summary>
        /// A Document reference cast for the Tactical Support weapon stats to parse
        /// </summary>
        private XmlDocument doc;
        /// <summary>
        /// Set by UpdateWeaponScreen to the data element of the rifle on screen.
        /// </summary>
        private XmlNode root;
        /// <summary>
        /// Holds the swipe hint coroutine started from Update.
        /// </summary>
        private IEnumerator coroutine;
        /// <summary>
        /// The current local state of the Store FSM
        /// </summary>
        private IAPStoreState currentStoreState;
        /// <summary>
        /// A cached static reference to the store that allows the executing of coroutines which controls data requests from the backend
        /// </summary>
        private StoreInterface storeInterface;
        private StoreProductInfo storeProductInfo;
        /// <summary>
        /// A cached collection of products that we have access to. We use the product Id as a key to find the correct product from the collection
        /// </summary>
        private ProductCollection products;
        /// <summary>
        /// The current product that we wish to purchase
        /// </summary>
        private Product currentIAPProduct;
        #endregion
        /// <summary>
        /// Starts the product fetch. Update allows browsing only in the states this fetch ends in,
        /// so this must run before the player can browse.
        /// </summary>
        public void Show()
        {
            storeInterface = FindObjectOfType<StoreInterface>();
            storeProductInfo = FindObjectOfType<StoreProductInfo>();
            currentStoreState = IAPStoreState.STORE_GET_PRODUCTS;
            StartCoroutine(GetStoreProductsCoroutine());
        }

        /// <summary>
        /// Loads the stats XML, finds collaborators, selects the equipped rifle and wires displayer
        /// events. Where streamingAssetsPath is a URL, as on Android where streaming assets sit
        /// inside the package, the file is fetched with WWW; otherwise it is read straight from
        /// disk.
        /// </summary>
        private void Start()
        {
            var path = Application.streamingAssetsPath + "/WeaponStats/TacticalSupportWeaponStats.xml";
            string XmlStreamedInText;

            if (path.Contains("://") || path.Contains(":///"))
            {
                WWW www = new WWW(path);
                // Blocks the frame until the download completes, so the XML is parsed before Start
                // returns.
                while (!www.isDone) { }
                XmlStreamedInText = www.text;
            }
            else
            {
                XmlStreamedInText = File.ReadAllText(path);
            }
            doc = new XmlDocument();
            // With no resolver set, external DTDs or entities referenced by the file are not
            // fetched.
            doc.XmlResolver = null;
            doc.LoadXml(XmlStreamedInText);

            menuManager = FindObjectOfType<MenuManager>();
            menuTutorial = FindObjectOfType<MenuTutorial>();
            effectHandler = GetComponent<WeaponEffectHandler>();
            myMenu = GetComponent<Menu>();

            //Find the weapon selection. if the selection doesnt exist, create it
            GameObject o = GameObject.Find("RifleSelection");
            if (!o)
            {
                // Loaded from a Resources prefab and renamed, so later GameObject.Find calls
                // locate this same instance.
                o = (GameObject)Instantiate(Resources.Load("SniperRifleSelection"));
                o.name = "RifleSelection";
            } 
            rifleSelection = o.GetComponent<SniperRifleSelection>();
            // The array length fixes the index range for currentWeapon and the limits for the
            // swipe buttons.
            numWeapons = rifleSelection.WeaponSelectionArray.Length;

            // Like any GetComponentsInChildren call, this also returns the Menu on this
            // GameObject, which is myMenu.
            allMiniMenus = GetComponentsInChildren<Menu>(true);

            //retrieve the selected gun 
            for (int i = 0; i < numWeapons; i++)
            {
                //if this weapon is the current weapon selected, then retrieve it
                if (rifleSelection.WeaponSelectionArray[i].weaponID == GamePlayerStats.WeaponSelectedID)
                {
                    //get the current weapon
                    currentWeapon = i;
                    // When no entry matches the selected id, currentWeapon keeps its default of 0
                    // and the first rifle is shown.
                    break;
                }
            }

            weaponCam = Camera.main;

#region Set swipe button of Weapon states
            // The right arrow is hidden on the last rifle and the left arrow on the first. With a
            // single rifle both are hidden.
            if (currentWeapon != (numWeapons - 1))
            {
                swipeRightButton.SetActive(true);
            }
            else
            {
                swipeRightButton.SetActive(false);
            }

            if (currentWeapon != 0)
            {
                swipeLeftButton.SetActive(true);
            }
            else
            {
                swipeLeftButton.SetActive(false);
            }
#endregion

            // Zooming into the rifle swaps in the display top menu and closes the mini menus.
            // Zooming out restores them.
            rifleDisplayer.zoomingIn += FadeOutGUI;
            rifleDisplayer.zoomingOut += FadeInGUI;
            rifleDisplayer.enableChangeWeapon += () =>
            {
                canChangeWeapon = true;
            };
            rifleDisplayer.disableChangeWeapon += () =>
            {
                canChangeWeapon = false;
            };

            upgradeLightDefaultIntensity = upgradeLight.intensity;
            upgradeMaxLightDefaultIntensity = upgradeMaxLight.intensity;
            buyLightDefaultIntensity = buyLight.intensity;

            shouldChangeRight = false;
            shouldChangeLeft = false;
        }

        /// <summary>
        /// Polls the product request once per frame behind a spinner, then records the products and
        /// sets the store state. For an empty store or a failure it shows a toast and sets the
        /// state only after the toast expires, so browsing stays blocked for 3 s or 2.5 s.
        /// </summary>
        private IEnumerator GetStoreProductsCoroutine()
        {
            SpinWait.StartSpin();
            StoreInterface.GetProductsRequest request = new StoreInterface.GetProductsRequest();
            storeInterface.GetProducts(request);
            while (!request.IsDone)
            {
                yield return null;
            }
            SpinWait.StopSpin();
            if (request.State == StoreInterface.RequestState.GET_PRODUCTS_SUCCESS)
            {
                // Cached for GetProductFromId. Nothing refreshes the screen here, so prices
                // already shown keep their XML Money values until the next UpdateWeaponScreen.
                products = request.Products;
                currentStoreState = IAPStoreState.STORE_AVAILABLE;
            }
            else if (request.State == StoreInterface.RequestState.GET_PRODUCTS_STORE_EMPTY)
            {
                products = null;
                MessageToast toast = MessageManager.CreateInfoToast(SmartLocalization.LanguageManager.Instance.GetTextValue("M278"), 3f, false);
                while (toast.TimeLeft > 0)
                {
                    yield return 0;
                }
                currentStoreState = IAPStoreState.STORE_EMPTY;
            }
            else if (request.State == StoreInterface.RequestState.GET_PRODUCTS_FAILURE)
            {
                products = null;
                MessageToast toast = MessageManager.CreateInfoToast(SmartLocalization.LanguageManager.Instance.GetTextValue("M279"), 2.5f, false);
                while (toast.TimeLeft > 0)
                {
                    yield return 0;
                }
                currentStoreState = IAPStoreState.STORE_ERROR;
            }
            // Dropping every stat slider to 0 makes Update's easing animate them back up to the
            // current rifle's values.
            weaponContainer.dmgSlider.value = 0;
            weaponContainer.zoomSlider.value = 0;
            weaponContainer.reloadSlider.value = 0;
            weaponContainer.clipSlider.value = 0;
        }

        /// <summary>
        /// Runs once per frame: first-open setup, swipe hint, light sweep, input, slider easing,
        /// and the delayed refresh after a rifle step.
        /// </summary>
        private void Update()
        {
#region Stuff that updates only when the store menu is first being opened
            if (firstTimeOpen && myMenu.IsOpen)
            {
                // UpdateWeaponScreen needs rifleSelection and doc, which Start loads. Unity runs
                // Start before this object's first Update, so both are loaded by now.
                foreach (var menu in allMiniMenus)
                {
                    menu.IsOpen = true;
                }

                UpdateWeaponScreen();
                firstTimeOpen = false;
            }
#endregion

#region Tutorial Control
            // Shown once per device. The PlayerPrefs flag is set at once, so later frames skip
            // this block, and DisableSwipeCanvas hides the hint after 3.8 s.
            if (myMenu.IsOpen && menuTutorial.TutorialDone() && PlayerPrefs.GetInt("SeenRifleStore") != 1)
            {
                Debug.Log("SeenRifleStore");
                PlayerPrefs.SetInt("SeenRifleStore", 1);
                swipeCanvas.SetActive(true);

                coroutine = DisableSwipeCanvas(3.8f);
                StartCoroutine(coroutine);
            }

            // Hides the hint whenever neither this store nor the soft boost store is open, even
            // before the 3.8 s run out.
            if (!myMenu.IsOpen && !softBoostStore.IsOpen && swipeCanvas != null)
            {
                swipeCanvas.SetActive(false);
            }
#endregion

            //if there is effect playing, don't allow the user to do anything
            if (effectHandler != null && effectHandler.IsOccupied)
            {
                // Returning here also pauses the light sweep, slider easing and the change
                // countdown until the effect finishes.
                return;
            }

            // time rises from 0 to 1 as the timer runs down, and all three lights move together.
            // Example with a 2 s sweep: after 0.5 s the timer is 1.5, so time = 1 - 1.5/2 = 0.25
            // and the lights are a quarter of the way along.
            if (LightTimer > 0)
            {
                // Decrements the backing field, not the property, so lightStartTime keeps the full
                // duration.
                lightTimerValue -= Time.deltaTime; 
                float time = 1- LightTimer / lightStartTime;
                upgradeLight.transform.position = Vector3.Lerp(lightStartPoint.position, lightEndPoint.position, time);

                upgradeMaxLight.transform.position = Vector3.Lerp(lightStartPoint.position, lightEndPoint.position, time);

                buyLight.transform.position = Vector3.Lerp(lightStartPoint.position, lightEndPoint.position, time);

                if(LightTimer <= 0)
                {
                    upgradeLight.gameObject.SetActive(false);
                    upgradeMaxLight.gameObject.SetActive(false);
                    buyLight.gameObject.SetActive(false);
                }

                // A parabola that is 0 at time 0, 1 at time 0.5 and 0 again at time 1. At time
                // 0.25 it gives 1 - (-0.5)^2 = 0.75.
                float lightIntensity =  -Mathf.Pow(2 * time - 1, 2  ) + 1;

                upgradeLight.intensity = lightIntensity * upgradeLightDefaultIntensity;
                upgradeMaxLight.intensity = lightIntensity * upgradeMaxLightDefaultIntensity;
                buyLight.intensity = lightIntensity * buyLightDefaultIntensity;
            }

            // No new step is accepted while an earlier step's countdown is still running.
            if (!changeWeapon)
            {
                //do not allow user to swipe while the IAP store is still initialising, since we want to prevent the user from purchasing a product
                //that may have initialised incorrectly
                if(currentStoreState == IAPStoreState.STORE_AVAILABLE
                    || currentStoreState == IAPStoreState.STORE_EMPTY
                    || currentStoreState == IAPStoreState.STORE_ERROR)
                {
                    //quick change
                    if (Input.GetKeyDown(KeyCode.D) || shouldChangeRight)
                    {
                        // Step, then clamp. A change starts only if the clamp leaves the index
                        // unchanged. Example with 5 rifles at index 4: 4 + 1 = 5 clamps to 4, so
                        // nothing starts and the index stays 4.
                        currentWeapon++;
                        int clampedWeapon = Mathf.Clamp(currentWeapon, 0, numWeapons - 1);
                        if (clampedWeapon == currentWeapon)
                        {
                            changeWeapon = true;
                            rifleDisplayer.OnStartChangingWeapon(changeWeaponDuration);
                        }
                        currentWeapon = clampedWeapon;
                    }
                    else if (Input.GetKeyDown(KeyCode.A) && currentWeapon >= 1 || shouldChangeLeft)
                    {
                        // && binds before ||, so the A key needs currentWeapon >= 1 but the left
                        // button flag does not. At index 0 the clamp turns -1 back into 0 and no
                        // change starts.
                        currentWeapon--;
                        int clampedWeapon = Mathf.Clamp(currentWeapon, 0, numWeapons - 1);

                        if (clampedWeapon == currentWeapon)
                        {
                            changeWeapon = true;
                            rifleDisplayer.OnStartChangingWeapon(changeWeaponDuration);
                        }
                        currentWeapon = clampedWeapon;
                    }

                    // The flags are cleared only when this block runs. A button press made during
                    // a step, or while products are loading, is kept and applied later.
                    shouldChangeLeft = false;
                    shouldChangeRight = false;

                    if (menuTutorial.TutorialDone() && myMenu.IsOpen && canChangeWeapon)
                    {
                        //swiping
                        int input = InputHelper.UpdateSwipe();
                        // InputHelper.UpdateSwipe returns the step to add, with 0 meaning no swipe
                        // this frame. The same clamp test as for the keys applies.
                        if (input != 0)
                        {
                            currentWeapon += input;
                            int clampedWeapon = Mathf.Clamp(currentWeapon, 0, numWeapons - 1);

                            if (clampedWeapon == currentWeapon)
                            {
                                changeWeapon = true;
                                rifleDisplayer.OnStartChangingWeapon(changeWeaponDuration);
                            }
                            currentWeapon = clampedWeapon;
                        }
                    }
                }
            }

            // Each stat slider closes 5 * deltaTime of the remaining gap per frame. At 60 fps that
            // is about 8% of the gap, giving an ease-out.
            weaponContainer.clipSlider.value = Mathf.Lerp(weaponContainer.clipSlider.value, clipTargetValue / clipMaxValue ,Time.deltaTime * 5);

            float factor = 210;
            // Log curve that spreads low damage values across the slider. 0 maps to 0 and
            // damageMaxValue maps to 1; half of the maximum gives log10(106)/log10(211) ≈
            // 2.025/2.324 ≈ 0.87.
            float dmgSliderValue = Mathf.Log10(factor * damageTargetValue / damageMaxValue + 1) / Mathf.Log10(factor + 1);

            weaponContainer.dmgSlider.value = Mathf.Lerp(weaponContainer.dmgSlider.value, dmgSliderValue, Time.deltaTime * 5);
            // Inverted scale: with reloadMinValue above reloadMaxValue, a shorter reload fills
            // more. With min 3.3 and max 1.0, a 2.15 s reload gives (3.3 - 2.15)/(3.3 - 1.0) =
            // 0.5.
            weaponContainer.reloadSlider.value = Mathf.Lerp(weaponContainer.reloadSlider.value, (reloadMinValue - reloadTargetValue) / (reloadMinValue - reloadMaxValue), Time.deltaTime * 5);
            weaponContainer.zoomSlider.value = Mathf.Lerp(weaponContainer.zoomSlider.value, zoomTargetValue / zoomMaxValue, Time.deltaTime * 5);
            // playerWeaponLevel was already reduced by one in UpdateWeaponScreen, so this target
            // runs from 0 to 10.
            weaponContainer.levelSlider.value = Mathf.Lerp(weaponContainer.levelSlider.value, playerWeaponLevel ,Time.deltaTime * 5);

            if (changeWeapon)
            {
                // When the countdown ends, the screen shows the index set at the start of the
                // step. Setting changeWeapon to false does not reload the timer.
                changeWeaponTimer -= Time.deltaTime;
                if(changeWeaponTimer <= 0)
                {
                    changeWeaponTimer = 0;
                    changeWeapon = false;
                    UpdateWeaponScreen();
                    SoundManager.instance.PlaySound("swipe_weapon");
                }


                //hide swipe buttons until the weapon is finished changing
                if (currentWeapon != (numWeapons - 1))
                {
                    // currentWeapon already holds the destination index, so the arrows match where
                    // the step ends.
                    swipeRightButton.SetActive(true);
                }
                else
                {
                    swipeRightButton.SetActive(false);
                }

                if (currentWeapon != 0)
                {
                    swipeLeftButton.SetActive(true);
                }
                else
                {
                    swipeLeftButton.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Return the identified product from the cached collection of products which belongs to our current online account
        /// which we retrieved from a GetProductRequest from the StoreInterface
        /// </summary>
        /// <param name="currentWeaponId"></param>
        private Product GetProductFromId(string currentWeaponId)
        {
            // Returns null when products is null, meaning the fetch has not finished or it ended
            // empty or failed. Otherwise returns the first product whose definition id equals the
            // XML Id in an exact, case-sensitive comparison.
            if (products == null)
            {
                return null;
            }
            for (int i = 0; i < products.all.Length; ++i)
            {
                if (products.all[i].definition.id.Equals(currentWeaponId))
                {
                    return products.all[i];
                }
            }
            return null;
        }

        /// <summary>
        /// updates all visual feedback on the current rifle
        /// </summary>
        public void UpdateWeaponScreen()
        {
            // Every price view starts hidden, and at most one is turned back on below.
            weaponContainer.equipButton.SetActive(false);
            upgradeGroup.SetActive(true);

            singleResourceView.SetActive(false);
            singleCashPriceImage.SetActive(false);
            singleDiamondPriceImage.SetActive(false); 
            singleResourceText.gameObject.SetActive(false);
            singleMoneyText.gameObject.SetActive(false);

            doubleResourceView.SetActive(false);

            // Relies on currentWeapon being a valid index, which the clamps in Update keep.
            weaponDesc = rifleSelection.WeaponSelectionArray[currentWeapon];
            //update the current weapon
            playerWeaponLevel = GamePlayerStats.weaponLevels[weaponDesc.weaponID];

            
            rifleDisplayer.SetWeapon(weaponDesc);

            //update buttons
            currentCashPrice = 0;
            currentDiamondPrice = 0;
            float buyCashMoneyPrice = 0f;
            string buyCashMoneyCurrencyCode = string.Empty;

            //update card descriptions
            root = doc.SelectSingleNode("data/" + weaponDesc.weaponName);
            // Captured before the clamp, because after it both 0 (not owned) and 1 read the Level
            // 0 node.
            var foundNonPurchasedWeapon = playerWeaponLevel == 0;

            // Maps the stored level to the Stats node with Level equal to level - 1: 0 and 1 read
            // Level 0, 5 reads Level 4, and 11 reads Level 10. Values above 11 are capped.
            playerWeaponLevel = Mathf.Clamp(playerWeaponLevel, 1, 11);
            if (playerWeaponLevel >= 11)
            {
                upgradeGroup.SetActive(false);
            }

            // The rifle's element must exist under data with an Id attribute, or this line throws.
            currentWeaponId = root.Attributes.GetNamedItem("Id").Value;
            foreach (var childNode in root.ChildNodes)
            {
                if ((childNode as XmlNode).Name == "Stats")
                {
                    XmlNode child = (XmlNode)childNode;
                    int level = int.Parse(child.Attributes.GetNamedItem("Level").Value);

                    //this current section is shown.
                    if (level == (playerWeaponLevel - 1))
                    {
                        weaponContainer.weaponNameText.text = child.Attributes.GetNamedItem("Name").Value;

                        // Stats always come from the current node. Prices come from the next node
                        // for an owned rifle, which is the cost of the next upgrade. An unowned
                        // rifle shows the Level 0 node's own prices as its buy price.
                        XmlNode statToUse = child;

                        // On the last node there is no sibling, so its own prices are read, but
                        // the upgrade group is hidden at that level.
                        if(!foundNonPurchasedWeapon && child.NextSibling != null)
                        {
                            statToUse = child.NextSibling;
                        }
                        currentCashPrice = int.Parse(statToUse.Attributes.GetNamedItem("Cash").Value);
                        currentDiamondPrice = int.Parse(statToUse.Attributes.GetNamedItem("Diamonds").Value);

                        // Parsed with the invariant culture, so a decimal point reads the same
                        // under any device locale.
                        buyCashMoneyPrice = float.Parse(statToUse.Attributes.GetNamedItem("Money").Value, CultureInfo.InvariantCulture);
                        currentRealMoneyPrice = buyCashMoneyPrice;

                        currentIAPProduct = null;
                        currentIAPProduct = GetProductFromId(currentWeaponId);

                        // A product found in the store replaces the XML Money value with its
                        // localized price and currency code.
                        if (currentIAPProduct != null)
                        {
                            buyCashMoneyCurrencyCode = currentIAPProduct.metadata.isoCurrencyCode;
                            buyCashMoneyPrice = (float)currentIAPProduct.metadata.localizedPrice;
                            currentRealMoneyPrice = buyCashMoneyPrice;
                        }

                        if (foundNonPurchasedWeapon)
                        {
                            upgradeBuyText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("M038");
                        }
                        else
                        {
                            // Owned rifles never charge real money, so UpdgradeBuyClicked sends
                            // their upgrades down the cash and ruby branch.
                            currentRealMoneyPrice = 0;
                            upgradeBuyText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("M037");

                            // The equip button is clickable only for an owned rifle that is not
                            // already selected.
                            if (weaponDesc.weaponID != GamePlayerStats.WeaponSelectedID)
                            {
                                weaponContainer.equipButton.GetComponent<Button>().interactable = true;
                                weaponContainer.equipButton.SetActive(true);
                                weaponContainer.equipText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("M030");
                            }
                            else
                            {
                                weaponContainer.equipButton.GetComponent<Button>().interactable = false;
                                weaponContainer.equipButton.SetActive(true);
                                weaponContainer.equipText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("M031");
                            }
                        }


                        //update textview of the purchase button
                        if (Math.Abs(currentRealMoneyPrice) > 0.0001f || (currentCashPrice == 0 ^ currentDiamondPrice == 0))
                        {
                            // Uses the single view when there is a real-money price, or when
                            // exactly one of cash and rubies is zero (^ is true when only one side
                            // equals 0). Example: cash 500 with rubies 0 shows the cash icon; cash
                            // 500 with rubies 20 makes ^ false and falls through to the double
                            // view.
                            singleResourceView.SetActive(true);
                            // A real-money price takes priority over any cash or ruby values in
                            // the same node.
                            if (Math.Abs(currentRealMoneyPrice) > 0.0001f)
                            {
                                string price = buyCashMoneyCurrencyCode + " " + buyCashMoneyPrice;

                                singleMoneyText.gameObject.SetActive(true);
                                singleMoneyText.text = price;
                            }
                            else if (currentCashPrice != 0)
                            {
                                singleCashPriceImage.SetActive(true);
                                singleResourceText.gameObject.SetActive(true);
                                singleResourceText.text = currentCashPrice.ToString();
                            }
                            else if (currentDiamondPrice != 0)
                            {
                                singleDiamondPriceImage.SetActive(true);
                                singleResourceText.gameObject.SetActive(true);
                                singleResourceText.text = currentDiamondPrice.ToString();
                            }
                        }
                        else if (currentCashPrice != 0 && currentDiamondPrice != 0)
                        {
                            doubleResourceView.SetActive(true);
                            doubleCashText.text = currentCashPrice.ToString();
                            doubleDiamondText.text = currentDiamondPrice.ToString();
                        }
                        else
                        {
                            Debug.LogError("Free weapon found. Uh, is this allowed? If so, change this code to handle it, SniperRifleStore.cs");
                        }



                        //update stats
                        int clipSize = int.Parse(child.Attributes.GetNamedItem("ClipSize").Value);
                        // The tech bonus is added to both the current and the next clip size, so
                        // their difference is the gain from the level alone.
                        clipSize += (int)TechModifiers.clipIncrease[GamePlayerStats.TechClipIncrease];
                        // The "+ difference" preview only applies to owned rifles below the top
                        // level: level 11 reads the last Stats node (Level="10"), which has no
                        // NextSibling, and the range test stops there.
                        if ((playerWeaponLevel - 1) >= 0 && (playerWeaponLevel - 1) < maxStatsLevel && !foundNonPurchasedWeapon)
                        {
                            // Owned rifles at levels 1..10 reach here. Example: a clip of 5 now
                            // and 6 next shows "5 + 1" with the 1 coloured; equal values show only
                            // the number.
                            int nextClipSize = int.Parse(child.NextSibling.Attributes.GetNamedItem("ClipSize").Value);
                            nextClipSize += (int)TechModifiers.clipIncrease[GamePlayerStats.TechClipIncrease];
                            //get the difference between this value and the next value's
                            string nextValue = "<color=#5AFFA0FF>" + (nextClipSize - clipSize).ToString("0.##") + "</Color>";
                            if ((nextClipSize - clipSize) == 0)
                            {
                                weaponContainer.clipLevelText.text = clipSize.ToString("0.##");
                            }
                            else
                            {
                                weaponContainer.clipLevelText.text = clipSize.ToString() + " + " + nextValue;
                            }
                        }
                        else
                        {
                            weaponContainer.clipLevelText.text = clipSize.ToString("0.##");
                        }


                        float reloadTime = float.Parse(child.Attributes.GetNamedItem("ClipChange").Value, CultureInfo.InvariantCulture);
                        // Reload is cut by a tech fraction. For example, 2.0 s with a 0.1 decrease
                        // gives 2.0 - 0.2 = 1.8 s.
                        reloadTime = reloadTime - reloadTime * (TechModifiers.reloadTimeDecrease[GamePlayerStats.TechReloadTime]);

                        if ((playerWeaponLevel - 1) >= 0 && (playerWeaponLevel - 1) < maxStatsLevel && !foundNonPurchasedWeapon)
                        {
                            float nextReloadTime = float.Parse(child.NextSibling.Attributes.GetNamedItem("ClipChange").Value, CultureInfo.InvariantCulture);
                            nextReloadTime = nextReloadTime - nextReloadTime * (TechModifiers.reloadTimeDecrease[GamePlayerStats.TechReloadTime]);

                            // The difference is shown as an absolute value after a minus sign,
                            // whichever way the value changes.
                            string nextValue = "<color=#5AFFA0FF>" + Mathf.Abs(nextReloadTime - reloadTime).ToString("0.##") + "</Color>";
                            if ((nextReloadTime - reloadTime) == 0)
                            {
                                weaponContainer.reloadLevelText.text = reloadTime.ToString("0.##");
                            }
                            else
                            {
                                weaponContainer.reloadLevelText.text = reloadTime.ToString() + " - " + nextValue;
                            }
                        }
                        else
                        {
                            weaponContainer.reloadLevelText.text = reloadTime.ToString("0.##");
                        }


                        float dmgValue = float.Parse(child.Attributes.GetNamedItem("Damage").Value, CultureInfo.InvariantCulture);
                        // Damage is raised by a tech fraction. For example, 100 with 0.2 gives
                        // 120.
                        dmgValue += dmgValue * (TechModifiers.baseDamageIncrease[GamePlayerStats.TechBaseDamage]);

                        if ((playerWeaponLevel - 1) >= 0 && (playerWeaponLevel - 1) < maxStatsLevel && !foundNonPurchasedWeapon  )
                        {
                            float nextDmgValue = float.Parse(child.NextSibling.Attributes.GetNamedItem("Damage").Value, CultureInfo.InvariantCulture);
                            nextDmgValue += nextDmgValue * (TechModifiers.baseDamageIncrease[GamePlayerStats.TechBaseDamage]);

                            string nextValue = "<color=#5AFFA0FF>" + (nextDmgValue - dmgValue).ToString("0.##") + "</Color>";
                            if ((nextDmgValue - dmgValue) == 0)
                            {
                                weaponContainer.dmgLevelText.text = dmgValue.ToString("0.##");
                            }
                            else
                            {
                                weaponContainer.dmgLevelText.text = dmgValue.ToString() + " + " + nextValue;
                            }
                        }
                        else
                        {
                            weaponContainer.dmgLevelText.text = dmgValue.ToString("0.##");
                        }


                        float zoom = float.Parse(child.Attributes.GetNamedItem("Zoom").Value, CultureInfo.InvariantCulture);
                        // Zoom gets a flat tech bonus rather than a fraction.
                        zoom += (TechModifiers.zoomIncrease[GamePlayerStats.TechZoomIncrease]);
                        if ((playerWeaponLevel - 1) >= 0 && (playerWeaponLevel - 1) < maxStatsLevel && !foundNonPurchasedWeapon)
                        {
                            float nextZoom = float.Parse(child.NextSibling.Attributes.GetNamedItem("Zoom").Value, CultureInfo.InvariantCulture);
                            nextZoom += (TechModifiers.zoomIncrease[GamePlayerStats.TechZoomIncrease]);

                            string nextValue = "<color=#5AFFA0FF>" + (nextZoom - zoom).ToString("0.##") + "</Color>";
                            if ((nextZoom - zoom) == 0)
                            {
                                weaponContainer.zoomLevelText.text = zoom.ToString();
                            }
                            else
                            {
                                weaponContainer.zoomLevelText.text = zoom.ToString() + " + " + nextValue;
                            }
                        }
                        else
                        {
                            weaponContainer.zoomLevelText.text = zoom.ToString("0.##");
                        }

                        //update target values
                        clipTargetValue = clipSize;
                        // These feed the slider easing in Update. If no Stats node matched the
                        // level, they keep the previous rifle's values.
                        reloadTargetValue = reloadTime;
                        damageTargetValue = dmgValue;
                        zoomTargetValue = zoom;
                        break;
                    }
                }
            }

            // The best rifle's last Stats node sets the maxima for clip, reload, damage and zoom.
            // Each gets the same tech modifiers as the shown rifle, so both sides of every ratio
            // match.
            XmlNode bestRifle = doc.SelectSingleNode("data/" + bestWeaponName);
            XmlNode bestLast = bestRifle.LastChild;

            //calculate max values
            clipMaxValue = int.Parse(bestLast.Attributes.GetNamedItem("ClipSize").Value);
            clipMaxValue += (int)TechModifiers.clipIncrease[GamePlayerStats.TechClipIncrease];

            reloadMaxValue = float.Parse(bestLast.Attributes.GetNamedItem("ClipChange").Value, CultureInfo.InvariantCulture);
            reloadMaxValue = reloadMaxValue - reloadMaxValue * (TechModifiers.reloadTimeDecrease[GamePlayerStats.TechReloadTime]);


            damageMaxValue = float.Parse(bestLast.Attributes.GetNamedItem("Damage").Value, CultureInfo.InvariantCulture);
            damageMaxValue += damageMaxValue * (TechModifiers.baseDamageIncrease[GamePlayerStats.TechBaseDamage]);

            zoomMaxValue = int.Parse(bestLast.Attributes.GetNamedItem("Zoom").Value);
            zoomMaxValue += (TechModifiers.zoomIncrease[GamePlayerStats.TechZoomIncrease]);

            XmlNode worstRifle = doc.SelectSingleNode("data/" + worstWeaponName);
            XmlNode worstFirst = worstRifle.FirstChild;

            reloadMinValue = float.Parse(worstFirst.Attributes.GetNamedItem("ClipChange").Value, CultureInfo.InvariantCulture);
            reloadMinValue = reloadMinValue - reloadMinValue * (TechModifiers.reloadTimeDecrease[GamePlayerStats.TechReloadTime]);
            // The 0.3 margin keeps the worst rifle's reload slider above zero. With no tech
            // decrease and a first reload of 3.0 s, the min is 3.3 and that rifle shows 0.3/(3.3 -
            // max).
            reloadMinValue += 0.3f;

            // Leaves the level as a 0..10 slider value for Update. Any later read of
            // playerWeaponLevel sees it one lower than the clamped level.
            playerWeaponLevel--;
        }

        /// <summary>
        /// Runs a real-money purchase of currentIAPProduct, polling each frame until the
        /// StoreInterface request finishes. Only success changes player data: the rifle's level
        /// rises by one and it becomes selected before the screen is rebuilt, so the refreshed view
        /// shows it owned and equipped.
        /// </summary>
        private IEnumerator BuyStoreProductsCoroutine()
        {
            //create the buy request with the value of the product we found within the collection of products for this IAP store
            StoreInterface.BuyProductRequest request = new StoreInterface.BuyProductRequest();
            request.Product = currentIAPProduct;
            //before we can buy this product, we need to send it to the storeInterface to check whether its a valid product to buy
            storeInterface.BuyProduct(request);
            //loop whilst we're waiting for the backend processes to be complete
            while (!request.IsDone)
            {
                yield return null;
            }
            //if the current request has responded from the storeInterface with this state, we know that we tried buying this product before, in fact it is
            //a nonconsumable product that we could only encounter once during this game session, then we need to ignore this product purchase
            if (request.State == StoreInterface.RequestState.BUY_PRODUCT_ALREADY_HAS_PRODUCT)
            {
                // An already-owned result only plays a warning toast and sound; levels are not
                // changed.
                MessageToast toast = MessageManager.CreateInfoToast(SmartLocalization.LanguageManager.Instance.GetTextValue("M231"), 1.5f, false);
                SoundManager.instance.PlaySound("player_rifle_shooting_w_empty_clip", 0.5f);

                currentStoreState = IAPStoreState.STORE_AVAILABLE;
            }
            //if the store successfully issued a request which led to us purchasing a product, we'd be creating a message to tell the player that this product is bought
            else if (request.State == StoreInterface.RequestState.BUY_PRODUCT_SUCCESS)
            {
                //Effects&UI
                GamePlayerStats.weaponLevels[weaponDesc.weaponID] += 1;
                GamePlayerStats.WeaponSelectedID = weaponDesc.weaponID;

                // Counts toward the collected-guns achievement, as the cash path does for a first
                // purchase.
                AchivementPollingStation.instance.IncreaseAchivemenCounter(
                    eAchivementType.GunCollected);

                UpdateWeaponScreen();

                MessageToast toast = MessageManager.CreateInfoToast(SmartLocalization.LanguageManager.Instance.GetTextValue("M232"), 1.5f, false);
                while (toast != null)
                {
                    yield return 0;
                }

                // Plays the purchase effect and starts a light sweep lasting lightBuyTime.
                if (buyEffect != null)
                {
                    buyEffect.Play();

                    buyLight.gameObject.SetActive(true);
                    LightTimer = lightBuyTime;

                    rifleDisplayer.OnUpgrade();
                }

                SoundManager.instance.PlaySound("casing");
                currentStoreState = IAPStoreState.STORE_AVAILABLE;
            }
            //if the user tried to cancel the purchasing request, then we'd show the user that his request has been cancelled
            else if (request.State == StoreInterface.RequestState.BUY_PRODUCT_CANCELLED || request.State == StoreInterface.RequestState.BUY_PRODUCT_FAILURE)
            {
                // Cancelled and failed purchases are handled the same way.
                MessageToast toast = MessageManager.CreateInfoToast(SmartLocalization.LanguageManager.Instance.GetTextValue("M235"), 1.5f, false);
                SoundManager.instance.PlaySound("player_rifle_shooting_w_empty_clip", 0.5f);
                currentStoreState = IAPStoreState.STORE_AVAILABLE;
            }
        }

        /// <summary>
        /// Handles the buy/upgrade button. A real-money price starts BuyStoreProductsCoroutine
        /// unless StoreInterface reports a transaction in progress. Otherwise cash and rubies are
        /// both checked against their prices before either is spent.
        /// </summary>
        public void UpdgradeBuyClicked(Button b)
        {
            // The tutorial is told about the click only when a MenuTutorial was found in Start.
            if (menuTutorial)
            {
                menuTutorial.ButtonClicked(b);
            }
            menuManager.PlayButtonClicked();

            if (currentRealMoneyPrice > 0f)
            {
                if (!storeInterface.TransactionInProgress)
                {
                    currentStoreState = IAPStoreState.STORE_BUY_PRODUCT;
                    StartCoroutine(BuyStoreProductsCoroutine());
                }
            }
            else
            {
                if (GamePlayerStats.CashCurrency >= currentCashPrice && GamePlayerStats.RubyCurrency >= currentDiamondPrice)
                {
                    GamePlayerStats.UseCash(currentCashPrice);
                    GamePlayerStats.UseRubies(currentDiamondPrice);

                    //Update stats
                    GamePlayerStats.weaponLevels[weaponDesc.weaponID]++;
                    // Refreshes with the new level so the prices, stats and effects below match
                    // it.
                    UpdateWeaponScreen();

                    // A level of 1 after the increment means the rifle was just bought, not
                    // upgraded.
                    if (GamePlayerStats.weaponLevels[weaponDesc.weaponID] == 1)
                    {
                        SoundManager.instance.PlaySound("casing");
                        GamePlayerStats.WeaponSelectedID = weaponDesc.weaponID;

                        AchivementPollingStation.instance.IncreaseAchivemenCounter(
                            eAchivementType.GunCollected);

                        GamePlayerStats.AchivementValueList[(int)eAchivementType.GunCollected] = GamePlayerStats.AchivementValueList[(int)eAchivementType.GunCollected];

                        // A second refresh is needed because WeaponSelectedID changed after the
                        // first one, and that changes the equip button state.
                        UpdateWeaponScreen();

                        if (buyEffect != null)
                        {
                            buyEffect.Play();

                            buyLight.gameObject.SetActive(true);
                            LightTimer = lightBuyTime;

                            rifleDisplayer.OnUpgrade();
                        }
                    }
                    else
                    {
                        SoundManager.instance.PlaySound("sniper_rifle_reload", 0.5f);
                        // 11 is the cap set by UpdateWeaponScreen's clamp. Reaching it plays the
                        // max effect and counts the max-upgrade achievement, both only when
                        // upgradeMaxEffect is assigned.
                        if (GamePlayerStats.weaponLevels[weaponDesc.weaponID] == 11)
                        {
                            if (upgradeMaxEffect != null)
                            {
                                upgradeMaxEffect.Play();

                                upgradeMaxLight.gameObject.SetActive(true);
                                LightTimer = lightMaxUpgradeTime;

                                rifleDisplayer.OnUpgrade();

                                AchivementPollingStation.instance.IncreaseAchivemenCounter(
                                    eAchivementType.WeapondsMaxUpgraded);
                            }
                        }
                        else if (upgradeEffect != null)
                        {
                            upgradeEffect.Play();

                            upgradeLight.gameObject.SetActive(true);
                            LightTimer = lightUpgradeTime;

                            rifleDisplayer.OnUpgrade();
                        }
                    }
                }
                else
                {
                    // A cash shortfall is reported first. The rubies pop-up appears only when cash
                    // covers its price.
                    if (currentCashPrice > 0 && GamePlayerStats.CashCurrency < currentCashPrice)
                    {
                        menuManager.ShowPopUpMenu(PopUpMenu.BUY_CASH);
                    }
                    else if (currentDiamondPrice > 0 && GamePlayerStats.RubyCurrency < currentDiamondPrice)
                    {
                        menuManager.ShowPopUpMenu(PopUpMenu.BUY_RUBIES);
                    }
                    SoundManager.instance.PlaySound("player_rifle_shooting_w_empty_clip", 0.5f);
                }
            }
        }

        /// <summary>
        /// Selects the shown rifle and refreshes the screen, which turns the equip button
        /// non-interactive.
        /// </summary>
        public void EquipClicked()
        {
            GamePlayerStats.WeaponSelectedID = weaponDesc.weaponID;
            UpdateWeaponScreen();
            SoundManager.instance.PlaySound("sniper_rifle_reload", 0.5f);
        }

        /// <summary>
        /// Only sets a flag. Update applies the step on its next frame that accepts input, using
        /// the same clamp as the keys.
        /// </summary>
        public void ChangeWeaponLeft()
        {
            shouldChangeLeft = true;
        }

        public void ChangeWeaponRight()
        {
            shouldChangeRight = true;
        }

        /// <summary>
        /// Loops forever, hiding the hint every waitTime seconds, until the coroutine is stopped or
        /// this object is disabled or destroyed.
        /// </summary>
        private IEnumerator DisableSwipeCanvas(float waitTime)
        {
            while (true)
            {
                yield return new WaitForSeconds(waitTime);
                if (swipeCanvas != null)
                {
                    swipeCanvas.SetActive(false);
                }
            }
        }


        /// <summary>
        /// Called by rifleDisplayer.zoomingIn. allMiniMenus includes myMenu, so this also sets
        /// myMenu.IsOpen to false, which blocks swiping in Update until FadeInGUI reopens it.
        /// </summary>
        private void FadeOutGUI()
        {
            menuManager.CloseTopMenu();
            menuManager.ShowTopMenu(weaponDisplayTopMenu);

            foreach (var menu in allMiniMenus)
            {
                menu.IsOpen = false;
            }
        }

        /// <summary>
        /// Called by rifleDisplayer.zoomingOut. Restores the default top menu and reopens every
        /// mini menu, myMenu included.
        /// </summary>
        private void FadeInGUI()
        {
            menuManager.CloseTopMenu();
            menuManager.ShowTopMenu(defaultTopMenu);

            foreach (var menu in allMiniMenus)
            {
                menu.IsOpen = true;
            }
        }
    }
}
