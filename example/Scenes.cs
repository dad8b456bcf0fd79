/*
 * Registers one builder per start-up scene with EngineHost, and each builder creates that scene's
 * objects from scratch. A builder whose scripts need references first creates the root object
 * inactive. It then adds the script and the child objects the script points at, writes those
 * references with EngineHost.SetField, and only then activates the root. Objects whose scripts
 * need nothing are simply created with their components. Panel wires the shared fader fields of
 * the three full-screen panels, and Child makes every named child object with a single component.
 */
using tactical.menu;
using tactical.misc;
using tactical.persistentstorage;
using tactical.storeandaccount;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the start-up path as the host builds them: each holds just the objects its
/// scripts need, with their serialized fields set as the Inspector would before Awake.
/// </summary>
public static class Scenes
{
	public static void RegisterAll()
	{
		EngineHost.RegisterScene("ConnectionTestScene", BuildConnectionTestScene);
		EngineHost.RegisterScene("SignInScene", BuildSignInScene);
		EngineHost.RegisterScene("ProgressLoadScene", BuildProgressLoadScene);
		EngineHost.RegisterScene("MainMenu", BuildMainMenu);
	}

	/// <summary>
	/// The tester needs no fields set, so its object is created active and the component is added
	/// at once.
	/// </summary>
	private static void BuildConnectionTestScene()
	{
		new GameObject("NetworkConnectionTester").AddComponent<NetworkConnectionTester>();
	}

	private static void BuildSignInScene()
	{
		// AccountManager needs no fields either, so it skips the inactive-then-active wiring used
		// below.
		new GameObject("AccountManager").AddComponent<AccountManager>();

		GameObject signIn = new GameObject("SignInPanel");
		// Kept inactive while wiring, so the panel's fields are already set by the time the object
		// becomes active.
		signIn.SetActive(false);
		SignInPanel signInPanel = signIn.AddComponent<SignInPanel>();
		GameObject panel = Panel(signInPanel, signIn.transform);
		// Both fields take the GameObjects of two Text children. Those children hang under the
		// panel object returned by Panel, not directly under SignInPanel.
		EngineHost.SetField(signInPanel, "signInMessage", Child<Text>("SignInMessage", panel.transform).gameObject);
		EngineHost.SetField(signInPanel, "retryMessage", Child<Text>("RetryMessage", panel.transform).gameObject);
		signIn.SetActive(true);

		GameObject signOut = new GameObject("SignOutPanel");
		signOut.SetActive(false);
		// SignOutPanel needs only the fader fields, so the panel object Panel returns is
		// discarded.
		Panel(signOut.AddComponent<SignOutPanel>(), signOut.transform);
		signOut.SetActive(true);
	}

	private static void BuildProgressLoadScene()
	{
		GameObject storage = new GameObject("StorageManager");
		// StorageManager and CloudDataHandler share one object and need no fields set.
		storage.AddComponent<StorageManager>();
		storage.AddComponent<CloudDataHandler>();

		GameObject sync = new GameObject("CloudSyncPanel");
		sync.SetActive(false);
		Panel(sync.AddComponent<CloudSyncPanel>(), sync.transform);
		sync.SetActive(true);

		new GameObject("ProgressLoad").AddComponent<ProgressLoad>();

		GameObject loader = new GameObject("MainMenuLoader");
		loader.SetActive(false);
		MainMenuLoader mainMenuLoader = loader.AddComponent<MainMenuLoader>();
		// The slider hangs under the load screen rather than under the loader, giving
		// MainMenuLoader / LoadScreen / ProgressSlider.
		Transform loadScreen = Child<Image>("LoadScreen", loader.transform).transform;
		EngineHost.SetField(mainMenuLoader, "loadScreenTransform", loadScreen);
		EngineHost.SetField(mainMenuLoader, "progressSlider", Child<Slider>("ProgressSlider", loadScreen));
		loader.SetActive(true);
	}

	private static void BuildMainMenu()
	{
		GameObject menus = new GameObject("MenuManager");
		menus.SetActive(false);
		MenuManager menuManager = menus.AddComponent<MenuManager>();
		// All three menus are children of the MenuManager object itself, each carrying only a Menu
		// component.
		EngineHost.SetField(menuManager, "introMenu", Child<Menu>("IntroMenu", menus.transform));
		EngineHost.SetField(menuManager, "startMenu", Child<Menu>("StartMenu", menus.transform));
		EngineHost.SetField(menuManager, "levelSelect", Child<Menu>("LevelSelect", menus.transform));
		menus.SetActive(true);

		GameObject timer = new GameObject("AccountTimer");
		timer.SetActive(false);
		AccountTimer accountTimer = timer.AddComponent<AccountTimer>();
		// This is the MenuManager component built just above in the same scene, so the menu
		// manager has to be created before the timer is wired.
		EngineHost.SetField(accountTimer, "menuManager", menuManager);
		timer.SetActive(true);

		// The war effort: the weekly mission text and the connection to the score server.
		GameObject weekly = new GameObject("WeeklyMissionManager");
		weekly.SetActive(false);
		// Adds the component and, in the same call, points its missionText at a Text on a new
		// MissionText child, all before the object is activated.
		EngineHost.SetField(weekly.AddComponent<WeeklyMissionManager>(), "missionText", Child<Text>("MissionText", weekly.transform));
		weekly.SetActive(true);

		GameObject network = new GameObject("NetworkManager");
		// Like the storage pair, these two components share one object and need no fields set.
		network.AddComponent<NetworkManager>();
		network.AddComponent<ClientHandelData>();
	}

	// The panel object of a fading full-screen panel (hidden at start) with its background
	// image as the faded graphic.
	private static GameObject Panel(FullscreenPanelFader fader, Transform parent)
	{
		Image background = Child<Image>("Panel", parent);
		background.gameObject.SetActive(false);
		// panelObject is the hidden child, while the fader component itself stays on the parent
		// object.
		EngineHost.SetField(fader, "panelObject", background.gameObject);
		EngineHost.SetField(fader, "graphicElementArray", new MaskableGraphic[] { background });
		// Returned so a caller can add its own children to the panel, as the sign-in scene does
		// with its two messages.
		return background.gameObject;
	}

	private static T Child<T>(string name, Transform parent) where T : Component
	{
		// Each call makes a fresh object, so two calls with the same name give two separate
		// children.
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		// Only the requested component is added, and the caller reaches the new object through
		// that component's gameObject or transform.
		return go.AddComponent<T>();
	}
}
