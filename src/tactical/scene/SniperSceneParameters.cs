/*
 * Per-scene settings component for sniper play that publishes itself as a static instance. Awake
 * records the scene's wind source and creates an empty transform at the main camera for the rifle.
 * Start then pushes the configured health into the sniper game mode. Other code reads the values
 * through the getters, Instance and WindVector.
 */
using UnityEngine;
using tactical.misc;

namespace tactical.scene
{
	/// <summary>
	/// Sniper scene parameters.
	/// Contains information  that is unique to the current gamemode
	/// (for example, number of clips per reload on the sniper gamemode,
	/// maxBulletSimulationTime needed on the sniper mode)
	/// </summary>
	public class SniperSceneParameters : MonoBehaviour 
    {
        public int InitialClipCount { get { return initialClipCount; } }
        public bool UnlimitedClipCount { get { return unlimitedClipCount; } }
        public float MaxBulletSimulationTime { get { return maxBulletSimulationTime; } }
        public bool AtNightLevel { get { return atNightLevel; } }
        public Vector3 BulletSpawnCameraOffset { get { return bulletSpawnCameraOffset; } }

        /// <summary>
        /// Set by the most recent Awake; null before any instance has awoken.
        /// </summary>
        public static SniperSceneParameters Instance { get { return instance; } }

        [SerializeField]
            private int initialClipCount = 4;
        [SerializeField]
            private bool unlimitedClipCount = false;
        [SerializeField]
            private float maxBulletSimulationTime = 3.0f;
        /// <summary>
        /// Has no getter; only Start reads it.
        /// </summary>
        [SerializeField]
            private float initialPlayerHealth = 5;
        [SerializeField]
            private bool atNightLevel = false;
        [SerializeField]
            private Vector3 bulletSpawnCameraOffset = Vector3.zero;

        private static SniperSceneParameters instance = null;
        private WindParameters windParameters = null;
        private Transform rifleTransform = null;

        public Vector3 WindVector
        {
            get
            {
                // windParameters is looked up once in Awake, so a WindParameters added later is
                // not seen; without one, a fixed light wind along X is returned.
                if (windParameters != null)
                {
                    return windParameters.CurrentWindVector;
                }
                return new Vector3(0.1f, 0.0f, 0.0f);
            }
        }
        public Transform RifleTransform
        {
            get
            {
                return rifleTransform;
            }
        }	

		void Awake() 
        {
            instance = this;
            windParameters = (WindParameters)FindObjectOfType(typeof(WindParameters));
            // Requires a camera tagged MainCamera at Awake. The new object starts at the camera's
            // position and is parented to the camera's parent, so it follows that parent rather
            // than the camera's own rotation.
            rifleTransform = new GameObject().transform;
            rifleTransform.name = "RifleAttachTransform";
            rifleTransform.position = Camera.main.transform.position;
            rifleTransform.parent = Camera.main.transform.parent;
        }

        void Start()
        {
            tactical.gamemode.sniper.SniperGameMode.PlayerHealth = initialPlayerHealth;             
        }
	}
}
