/*
 * Waits until StorageManager finishes loading, then loads the MainMenu scene asynchronously behind
 * a loading screen with a progress bar. On every run after the first, the InitialSyncDone key
 * makes the menu open directly at the main menu.
 */
namespace tactical.storeandaccount
{
	using System.Collections;

	using tactical.persistentstorage;

	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;

	public class MainMenuLoader : MonoBehaviour {
		[SerializeField] private Transform loadScreenTransform;
		[SerializeField] private Slider progressSlider;

		private bool loadInProgress;
		
		private void Awake() {
			progressSlider.value = 0f;
			loadScreenTransform.gameObject.SetActive(false);
			loadInProgress = false;
		}

		private void Update() {
			// loadInProgress stops this from starting the load again on later frames.
			if (!loadInProgress
			    && !StorageManager.LoadInProgress) {
				loadInProgress = true;

				// The key is missing only before the first pass, since it is written just below.
				if (PlayerPrefs.HasKey("InitialSyncDone")) {
					MenuManager.goDirectlyToMainMenu = true;
				}
				
				PlayerPrefs.SetInt("InitialSyncDone", 79952);
				
				StartCoroutine("LoadMainMenu");
			}
		}

		private IEnumerator LoadMainMenu() {
            loadScreenTransform.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.25f);

			MenuManager.Reset();
            
            AsyncOperation async = SceneManager.LoadSceneAsync("MainMenu");

            while (!async.isDone){
                // Dividing by 0.9 maps Unity's load progress, which stops at 0.9 until the scene
                // activates, onto the 0–1 slider range.
                progressSlider.value = async.progress / 0.9f;
                yield return null;
            }
            
            loadInProgress = false;
        }
	}
}
