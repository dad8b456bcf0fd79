/*
 * Open must run first. It sets the currencies; builds the sound, tutorial, menu-manager, spinner
 * and product-info objects; fills a WeaponStoreContainer of widgets and every SniperRifleStore
 * field by reflection; then shows the store. Tests then act through key presses, touch gestures
 * and the store's handlers. They read back GamePlayerStats, the widget texts, which pop-up is
 * open, the toast and Log. Any GamePlayerStats values set before Open are what the store starts
 * from.
 */
using System.Globalization;
using System.Linq;
using tactical.gamemode;
using tactical.menu;
using tactical.misc;
using tactical.misc.message;
using tactical.sound;
using tactical.storeandaccount;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	// The main-menu rifle store, wired as the Inspector would, opened and used like a player.
	public class RifleStoreTests : TestHost
	{
		private SniperRifleStore store;
		private Menu storeMenu, buyCashPopUp, buyRubiesPopUp, statsMenu;
		private TopMenu currencyBar, weaponViewBar;
		private WeaponStoreContainer box;
		private Text buyText, singleText, moneyText, doubleCash, doubleDiamonds;
		private GameObject upgradeGroup, left, right;
		private ParticleSystem buyFx, upgradeFx, maxFx;

		/// <summary>
		/// Each component gets its own GameObject; passing active as false lets the caller inject
		/// fields before the component starts and then activate it.
		/// </summary>
		private static T W<T>(string name, bool active = true) where T : Component
		{
			GameObject go = new GameObject(name);
			go.SetActive(active);
			return go.AddComponent<T>();
		}

		private static ParticleSystem Fx(string name)
		{
			ParticleSystem ps = W<ParticleSystem>(name);
			ps.Stop(); // not played on awake
			return ps;
		}

		private void Open(int cash, int diamonds, bool storeHasProducts = true)
		{
			GamePlayerStats.CashCurrency = cash;
			GamePlayerStats.RubyCurrency = diamonds;
			GamePlayerStats.TutorialStage = 250;
			W<SoundManager>("_SoundManager");
			W<MenuTutorial>("MenuTutorial");
			buyCashPopUp = W<Menu>("BuyCashPopUp");
			buyRubiesPopUp = W<Menu>("BuyRubiesPopUp");
			TopMenu top = currencyBar = W<TopMenu>("CurrencyBar");
			// Built inactive so that its pop-ups and current top menu are set before it starts.
			MenuManager mm = W<MenuManager>("MenuManager", false);
			EngineHost.SetField(mm, "buyCashPopUp", buyCashPopUp);
			EngineHost.SetField(mm, "buyRubiesPopUp", buyRubiesPopUp);
			EngineHost.SetField(mm, "currentTopMenu", top);
			mm.gameObject.SetActive(true);
			SpinWait spin = W<SpinWait>("SpinWait", false);
			EngineHost.SetField(spin, "spinner", new GameObject("Spinner"));
			spin.gameObject.SetActive(true);

			StoreProductInfo info = W<StoreProductInfo>("StoreServices", false);
			// The other product categories stay empty. The weapon list holds two ids, or none when
			// storeHasProducts is false, which is the case that brings up the no-products toast.
			foreach (string f in new[] { "cashProductArray", "goldProductArray", "packProductArray", "softBoostProductArray", "pinchPointProductArray" })
				EngineHost.SetField(info, f, new object[0]);
			EngineHost.SetField(info, "weaponProductArray", (storeHasProducts ? new[] { "weapon_longbow", "weapon_prototype2" } : new string[0]).Select(id => new StoreProductInfo.WeaponProductDesc { Id = id }).ToArray());
			info.gameObject.SetActive(true);
			info.gameObject.AddComponent<StoreInterface>();

			box = new WeaponStoreContainer
			{
				weaponNameText = W<Text>("WeaponName"),
				clipSlider = W<Slider>("ClipBar"), clipLevelText = W<Text>("ClipText"),
				reloadSlider = W<Slider>("ReloadBar"), reloadLevelText = W<Text>("ReloadText"),
				dmgSlider = W<Slider>("DamageBar"), dmgLevelText = W<Text>("DamageText"),
				zoomSlider = W<Slider>("ZoomBar"), zoomLevelText = W<Text>("ZoomText"),
				levelSlider = W<Slider>("LevelBar"),
				equipButton = W<Button>("EquipButton").gameObject, equipText = W<Text>("EquipText"),
			};
			buyFx = Fx("BuyEffect"); upgradeFx = Fx("UpgradeEffect"); maxFx = Fx("MaxUpgradeEffect");
			upgradeGroup = new GameObject("UpgradeGroup");
			left = new GameObject("SwipeLeft"); right = new GameObject("SwipeRight");

			GameObject s = new GameObject("WeaponStore");
			// The store object stays inactive while its components and all their fields are
			// attached; SetActive(true) below starts them together.
			s.SetActive(false);
			storeMenu = s.AddComponent<Menu>();
			statsMenu = W<Menu>("StatsMenu");
			statsMenu.transform.SetParent(s.transform);
			WeaponEffectHandler handler = s.AddComponent<WeaponEffectHandler>();
			EngineHost.SetField(handler, "effects", new[] { buyFx, upgradeFx, maxFx });
			store = s.AddComponent<SniperRifleStore>();
			var fields = new (string, object)[]
			{
				("weaponContainer", box), ("weaponViewPosition", new GameObject("WeaponView").transform),
				("rifleDisplayer", W<SniperRifleDisplayer>("RifleDisplayer")),
				("upgradeGroup", upgradeGroup), ("upgradeBuyText", buyText = W<Text>("UpgradeBuyText")),
				("singleResourceView", new GameObject("SingleView")), ("singleResourceText", singleText = W<Text>("SinglePrice")),
				("singleMoneyText", moneyText = W<Text>("MoneyPrice")), ("singleCashPriceImage", new GameObject("CashIcon")),
				("singleDiamondPriceImage", new GameObject("DiamondIcon")), ("doubleResourceView", new GameObject("DoubleView")),
				("doubleCashText", doubleCash = W<Text>("DoubleCash")), ("doubleDiamondText", doubleDiamonds = W<Text>("DoubleDiamonds")),
				("swipeLeftButton", left), ("swipeRightButton", right), ("swipeCanvas", new GameObject("SwipeHint")),
				("softBoostStore", W<Menu>("SoftBoostStore")),
				("upgradeEffect", upgradeFx), ("upgradeLight", W<Light>("UpgradeLight", false)),
				("upgradeMaxEffect", maxFx), ("upgradeMaxLight", W<Light>("MaxLight", false)),
				("buyEffect", buyFx), ("buyLight", W<Light>("BuyLight", false)),
				("defaultTopMenu", top), ("weaponDisplayTopMenu", weaponViewBar = W<TopMenu>("WeaponViewBar")),
				("lightStartPoint", new GameObject("LightStart").transform), ("lightEndPoint", new GameObject("LightEnd").transform),
				("lightBuyTime", 1f), ("lightUpgradeTime", 1f), ("lightMaxUpgradeTime", 1.5f),
			};
			foreach ((string f, object v) in fields)
				EngineHost.SetField(store, f, v);
			s.SetActive(true);

			Steps(1);
			store.Show();
			storeMenu.IsOpen = true;
			Steps(5);
		}

		private static void Press(KeyCode key, int times = 1)
		{
			// Each press holds the key for one frame, then waits 30. In these tests D moves one
			// rifle right and A one left, so pressing D n times from the first rifle reaches rifle
			// n.
			for (int i = 0; i < times; i++)
			{
				EngineHost.SetKey(key, true);
				Steps(1);
				EngineHost.SetKey(key, false);
				Steps(30);
			}
		}

		// One finger down at start, up at end on the next frame, then framesAfter frames with no touch.
		private static void TouchGesture(Vector2 start, Vector2 end, int framesAfter)
		{
			EngineHost.SetTouches(new Touch { position = start, phase = TouchPhase.Began });
			Steps(1);
			EngineHost.SetTouches(new Touch { position = end, phase = TouchPhase.Ended });
			Steps(1);
			EngineHost.SetTouches();
			Steps(framesAfter);
		}

		private static void Swipe(float dx)
		{
			// A horizontal drag at y 300 starting from x 600; the empty-store test counts a
			// negative dx as one rifle to the right.
			TouchGesture(new Vector2(600, 300), new Vector2(600 + dx, 300), 60);
		}

		private void Buy()
		{
			// The buy/upgrade handler is called directly with a null argument; ten frames let the
			// result and its effects show.
			store.UpdgradeBuyClicked(null);
			Steps(10);
		}

		private static string Toast()
		{
			MessageToast toast = Object.FindObjectOfType<MessageToast>();
			return toast ? toast.MessageText : null;
		}

		private static void Tap(Vector2 position)
		{
			// Finger down and up at the same point; two Taps in a row make the double tap.
			TouchGesture(position, position, 5);
		}

		// A double tap on the shown rifle's model zooms in: the weapon-view bar replaces the
		// currency bar and the mini menus close; the next double tap brings them back.
		[Fact]
		public void DoubleTappingTheRifleTogglesTheWeaponView()
		{
			// The platform is set to Android, and a MainCamera at z -10 looks along +z. A tap at
			// the screen centre can then reach the rifle placeholder, whose box collider is the
			// only one present.
			EngineHost.SetPlatform(RuntimePlatform.Android);
			GameObject cam = new GameObject("Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3(0f, 0f, -10f);
			Open(0, 0);
			Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Assert.Equal((true, false), (statsMenu.IsOpen, weaponViewBar.IsOpen));
			Assert.Equal("RiflePlaceholder(Clone)", Assert.Single(Object.FindObjectsOfType<BoxCollider>()).name);

			Tap(centre);
			Tap(centre);
			Assert.Equal((false, false, true), (statsMenu.IsOpen, currencyBar.IsOpen, weaponViewBar.IsOpen));

			Steps(30);
			Tap(centre);
			Tap(centre);
			Assert.Equal((true, true, false), (statsMenu.IsOpen, currencyBar.IsOpen, weaponViewBar.IsOpen));
		}

		[Fact]
		public void StatsReadTheDataFileTheSameInACommaDecimalLocale()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// In de-DE the decimal separator is a comma, and a culture-dependent parse of "0.1"
			// would give 1. The reload text must still show 0.1, written here as 0,1.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Open(0, 0);
				Assert.Equal("3 - <color=#5AFFA0FF>0,1</Color>", box.reloadLevelText.text);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void BuyingACashRifleSelectsItAndUpgradesIt()
		{
			// With 3000 cash, the Ranger at 2500 leaves 500 and the first upgrade at 400 leaves
			// 100. The next upgrade is out of reach, so it opens the buy-cash pop-up with nothing
			// spent.
			Open(3000, 0);
			Press(KeyCode.D);
			Assert.Equal(("Ranger", "BUY", "2500"), (box.weaponNameText.text, buyText.text, singleText.text));
			Assert.False(box.equipButton.activeSelf);

			Buy();
			Assert.Equal((500, 1, 1), (GamePlayerStats.CashCurrency, GamePlayerStats.weaponLevels[1], GamePlayerStats.WeaponSelectedID));
			Assert.Contains("Achivement counter GunCollected is now 1", Log.ToString());
			Assert.True(buyFx.isPlaying);
			Assert.Equal(("UPGRADE", "400", "EQUIPPED"), (buyText.text, singleText.text, box.equipText.text));
			Assert.Equal("150 + <color=#5AFFA0FF>15</Color>", box.dmgLevelText.text);

			Buy();
			Assert.Equal((100, 2), (GamePlayerStats.CashCurrency, GamePlayerStats.weaponLevels[1]));
			Assert.True(upgradeFx.isPlaying);

			Buy();
			Assert.Equal((100, 2), (GamePlayerStats.CashCurrency, GamePlayerStats.weaponLevels[1]));
			Assert.True(buyCashPopUp.IsOpen);

			Steps(60); // the upgrade effect holds input for a second
			// Rifle 0 shows EQUIP because buying the Ranger made rifle 1 the selected one.
			Press(KeyCode.A);
			Assert.Equal("EQUIP", box.equipText.text);
			store.EquipClicked();
			Assert.Equal((0, "EQUIPPED"), (GamePlayerStats.WeaponSelectedID, box.equipText.text));
		}

		[Theory]
		[InlineData(2, 9999, 39, "40", "BUY_RUBIES")]
		[InlineData(3, 5999, 60, "6000+60", "BUY_CASH")]
		[InlineData(3, 6000, 59, "6000+60", "BUY_RUBIES")]
		[InlineData(3, 6000, 60, "6000+60", null)]
		public void BuyingSpendsCashAndDiamondsOnlyWhenBothSuffice(int rifle, int cash, int diamonds, string price, string popUp)
		{
			// Rifle 2 costs 40 diamonds alone, so 39 diamonds fails whatever the cash. Rifle 3
			// costs 6000 cash and 60 diamonds: short cash opens the cash pop-up, and short
			// diamonds open the rubies one.
			Open(cash, diamonds);
			Press(KeyCode.D, rifle);
			// A one-currency price shows in singleText; a two-currency price is rebuilt from its
			// two texts as cash+diamonds.
			Assert.Equal(price, singleText.gameObject.activeSelf ? singleText.text : doubleCash.text + "+" + doubleDiamonds.text);
			Buy();
			bool bought = popUp == null;
			// Only the bought case has exactly the price, so both balances reach 0; a refused
			// purchase spends nothing and leaves the rifle at level 0.
			Assert.Equal(bought ? (0, 0, 1) : (cash, diamonds, 0), (GamePlayerStats.CashCurrency, GamePlayerStats.RubyCurrency, GamePlayerStats.weaponLevels[rifle]));
			Assert.Equal(popUp == "BUY_CASH", buyCashPopUp.IsOpen);
			Assert.Equal(popUp == "BUY_RUBIES", buyRubiesPopUp.IsOpen);
		}

		[Fact]
		public void UpgradingToTheLastLevelPlaysTheMaxEffectAndHidesTheButton()
		{
			// Level 10 and TechBaseDamage 2 are set before Open so the store starts from them. The
			// upgrade to 11 costs 2000, leaving 500.
			GamePlayerStats.weaponLevels[0] = 10;
			GamePlayerStats.TechBaseDamage = 2;
			Open(2500, 0);
			Assert.Equal(("2000", "209 + <color=#5AFFA0FF>11</Color>"), (singleText.text, box.dmgLevelText.text));

			Buy();
			Assert.Equal((11, 500), (GamePlayerStats.weaponLevels[0], GamePlayerStats.CashCurrency));
			Assert.False(upgradeGroup.activeSelf);
			Assert.True(maxFx.isPlaying);
			// At the last level the text drops the bonus: 209 + 11 becomes 220.
			Assert.Equal("220", box.dmgLevelText.text);
			Assert.Contains("Achivement counter WeapondsMaxUpgraded is now 1", Log.ToString());
		}

		[Theory]
		[InlineData(false, "The purchase was cancelled or failed.", 0)]
		[InlineData(true, "Purchase successful!", 1)]
		public void ARealMoneyRifleIsBoughtOnlyWhenTheStorePays(bool approve, string toast, int level)
		{
			Open(9999, 999);
			// Rifle 4, the Longbow, is sold for real money; the purchase fails unless
			// ApproveNextPurchase is called first, and cash and diamonds stay untouched either
			// way.
			Press(KeyCode.D, 4);
			Assert.Equal(("Longbow", "USD 2.99"), (box.weaponNameText.text, moneyText.text));

			if (approve)
				UnityPurchasing.ApproveNextPurchase();
			Buy();
			Assert.Equal(toast, Toast());
			Assert.Equal((level, level == 1 ? 4 : 0), (GamePlayerStats.weaponLevels[4], GamePlayerStats.WeaponSelectedID));
			Assert.Equal((9999, 999), (GamePlayerStats.CashCurrency, GamePlayerStats.RubyCurrency));
		}

		[Fact]
		public void AnEmptyStoreLocksBrowsingWhileItsToastShowsThenBrowsingIsClamped()
		{
			Open(0, 0, false);
			// While the toast shows, browsing is locked: this D press leaves the first rifle
			// shown.
			Assert.Equal("The store has no products available right now.", Toast());
			Press(KeyCode.D);
			Assert.Equal("Hunter", box.weaponNameText.text);

			// After 200 frames the toast has gone. At the first rifle, A and a positive swipe
			// change nothing, and the left button is hidden.
			Steps(200);
			Press(KeyCode.A);
			Swipe(200);
			Assert.Equal(("Hunter", false), (box.weaponNameText.text, left.activeSelf));

			// A negative swipe, a direct ChangeWeaponRight and three D presses move 1 + 1 + 3 to
			// rifle 5, the last. The right button hides, and with no products the price has no
			// currency code before 4.99.
			Swipe(-200);
			store.ChangeWeaponRight();
			Steps(31);
			Press(KeyCode.D, 3);
			Assert.Equal(("Prototype 2", " 4.99", false), (box.weaponNameText.text, moneyText.text, right.activeSelf));
			store.ChangeWeaponRight();
			Swipe(-200);
			Press(KeyCode.D);
			Assert.Equal((5, "Prototype 2"), (store.currentWeapon, box.weaponNameText.text));
		}
	}
}
