/*
 * Keeps one persistent instance that polls Application.internetReachability and switches scenes
 * when the connection state changes. A lost connection loads ConnectionTestScene, and a regained
 * one loads the sign-in or main menu scene. Awake settles the single instance and runs the first
 * test. Start keeps the object across scene loads and reacts to an initial connection. Update
 * repeats the test every timeBetweenEvals seconds.
 */
using UnityEngine;

namespace tactical.misc {
	public class NetworkConnectionTester : MonoBehaviour {
		
		[SerializeField]
		private bool          simulateOffline;
		[SerializeField]
		private bool          stayInScene;
		private bool          isConnected = true;
		private float         timeLeftToEval;
		[SerializeField]
		private float         timeBetweenEvals = 1f;

		static NetworkConnectionTester instance = null;
		
		void Awake()
		{
			// A second copy destroys its whole game object and leaves the first instance in
			// charge.
			if(instance != null && instance != this)
			{
				Destroy(this.gameObject);
				return;
			}
			else
			{
				isConnected = PerformNetworkTest();
				instance = this;
				PlayerPrefs.DeleteKey("InitialSyncDone");
			}
		}
		
		public static bool IsConnected {
			get {
				return instance.isConnected;
			}
		}
		
		void Start () {
			GameObject.DontDestroyOnLoad(gameObject);
			timeLeftToEval = timeBetweenEvals;
			
			if(isConnected)
			{
				HandleConnectionAquired();
			}
		}
		
		void Update () {
			if(simulateOffline)
			{
				if(isConnected)
				{
					HandleConnectionLost();
					isConnected = false;
				}
			}
			else
			{
				// The countdown uses scaled time, so it stands still while Time.timeScale is 0.
				timeLeftToEval -= Time.deltaTime;
				if(timeLeftToEval <= 0)
				{
					bool oldState = isConnected;
					isConnected = PerformNetworkTest();
					if(oldState && !isConnected)
					{
						HandleConnectionLost();
					}
					else if(!oldState && isConnected)
					{
						HandleConnectionAquired();
					}
					timeLeftToEval = timeBetweenEvals;
				}
			}
		}
		
		void HandleConnectionLost()
		{
			print("JUST LOST CONNECTION");
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "ConnectionTestScene")
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene("ConnectionTestScene");
			}
		}
		void HandleConnectionAquired()
		{
			print("JUST AQUIRED CONNECTION");
			if(stayInScene)
			{
				return;
			}
			// Awake deletes this key, so this branch holds until something stores the key again.
			if(!PlayerPrefs.HasKey("InitialSyncDone"))
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene("SignInScene");
			}
			else if(!storeandaccount.AccountManager.IsAuthenticated)
			{
				MenuManager.goDirectlyToMainMenu = true;
				UnityEngine.SceneManagement.SceneManager.LoadScene("SignInScene");
			}
			else 
			{
				MenuManager.goDirectlyToMainMenu = true;
				UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
			}
		}
		
		bool PerformNetworkTest()
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}
}
