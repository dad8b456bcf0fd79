/*
 * Entry component of each level. On Awake it publishes itself as the static instance and, based on
 * the serialized scene type, turns named child objects on or off to set up sniper, menu, gunship,
 * missile or chest-opening scenes. Sniper scenes also choose the wave UI by whether a wave
 * controller exists without an objective, then schedule LateStart to enable the soft boost
 * activator that matches the minigun flag. Update keeps the player hit effect hidden in sniper
 * scenes until the game state is WON. Each child is found by its exact name, so renaming any of
 * them in the scene breaks setup.
 */
using UnityEngine;
using tactical.gamemode.sniper;

namespace tactical.scene
{
    /// <summary>
    /// Scene common.
    /// Main entrypoint of each level.
    /// </summary>
    public class SceneCommon : MonoBehaviour
    {
        /// <summary>
        /// Values start at 0 with SCENE_UNKNOWN; a scene left at that value matches no Awake
        /// branch, so nothing is toggled and LateStart is not scheduled.
        /// </summary>
        public enum SceneType
        {
            SCENE_UNKNOWN = 0,
            SCENE_MENU,
            SCENE_SNIPER,
            SCENE_GUNSHIP,
            SCENE_MISSILE,
            SCENE_CHESTOPENING,
        }

        [SerializeField]
        private SceneType sceneType;

        /// <summary>
        /// Overwritten by each Awake, so with several SceneCommon objects the last one to awake
        /// wins.
        /// </summary>
        private static SceneCommon instance;

        public SceneType CurrentSceneType { get { return sceneType; } }

        //if true we should restart from begining..
        public static bool restart = false;

        public static SceneCommon Instance { get { return instance; } }

        // Use this for initialization
        void Start()
        {

        }


        //---------------------------------------------------------------------
        // Awake...
        void Awake()
        {
            instance = this;
            // Every transform.Find below expects a direct child with that exact name; if it is
            // absent, Find returns null and the .gameObject access throws, which stops the rest of
            // the setup.
            if (sceneType == SceneType.SCENE_SNIPER)
            {
                // Flips on every sniper-scene load: false becomes true on the first load, then
                // false on the next, and so on.
                restart = (restart == true) ? false : true;
                transform.Find(@"_SniperHUD").gameObject.SetActive(true);
                // The black screen is shown unless SniperGameMode reports that it is in the
                // summary.
                if (SniperGameMode.IsInSummary == false) //changing from pause
                {
                    transform.Find(@"_BlackScreen").gameObject.SetActive(true);
                }
                else
                {
                    transform.Find(@"_BlackScreen").gameObject.SetActive(false);
                }
                transform.Find(@"_PlayerStats").gameObject.SetActive(true);
                transform.Find(@"_SniperGameMode").gameObject.SetActive(true);
                transform.Find(@"_GameHelpers").gameObject.SetActive(true);
                transform.Find(@"_SniperGamePlayer").gameObject.SetActive(true);
                transform.Find(@"_SniperRifleActivator").gameObject.SetActive(true);
                transform.Find(@"_MarkerSystem").gameObject.SetActive(true);
                transform.Find(@"_ObjectiveSystem").gameObject.SetActive(true);
                transform.Find(@"_SoundManager").gameObject.SetActive(true);
                transform.Find(@"_LightmapManager").gameObject.SetActive(true);
                transform.Find(@"_CameraShake").gameObject.SetActive(true);
                transform.Find(@"_PlayerHitEffectSystem").gameObject.SetActive(true);
                transform.Find(@"_CorpseDisposalManager").gameObject.SetActive(true);
                
                // FindObjectOfType returns an active object of the type or null; wave-only levels
                // are those with a wave controller but no objective.
                tactical.gamemode.EnemyWaveController waveController = (tactical.gamemode.EnemyWaveController)FindObjectOfType(typeof(tactical.gamemode.EnemyWaveController));
                tactical.objectivesystem.BaseObjective objective = (tactical.objectivesystem.BaseObjective)FindObjectOfType(typeof(tactical.objectivesystem.BaseObjective));

                if (waveController && !objective)
                {
                    transform.Find(@"WaveCanvas").gameObject.SetActive(true);
                    // Wave levels cap the corpse manager at 3, set on the component of the child
                    // activated earlier in this branch.
                    transform.Find(@"_CorpseDisposalManager").GetComponent<tactical.characters.CorpseDisposalManager>().maxCorpseCount = 3;
                }
                else
                {
                    transform.Find(@"WaveCanvas").gameObject.SetActive(false);
                }

                // Invoke looks up LateStart by name, so renaming that method breaks this call; the
                // 0.01 s delay lets it run after this frame's Start calls.
                Invoke( "LateStart", 0.01f );
            }
            else if(sceneType == SceneType.SCENE_MENU)
            {
                // Menu scenes keep stats, helpers and the player object but hide the HUD, camera
                // shake and corpse manager.
                transform.Find(@"_SniperHUD").gameObject.SetActive(false);
                transform.Find(@"_BlackScreen").gameObject.SetActive(true);
                transform.Find(@"_PlayerStats").gameObject.SetActive(true);
                transform.Find(@"_GameHelpers").gameObject.SetActive(true);
                transform.Find(@"_SniperGamePlayer").gameObject.SetActive(true);
                transform.Find(@"_SoundManager").gameObject.SetActive(true);
                transform.Find(@"_CameraShake").gameObject.SetActive(false);
                transform.Find(@"_CorpseDisposalManager").gameObject.SetActive(false);

            }
            else if (sceneType == SceneType.SCENE_GUNSHIP)
            {
                // Gunship scenes swap the sniper game mode for the gunship one, and the black
                // screen follows GunshipGameMode's summary flag.
                transform.Find(@"_CanvasGunShip").gameObject.SetActive(true);
                transform.Find(@"_SniperHUD").gameObject.SetActive(false);
                if (GunshipGameMode.IsInSummary == false) //changing from pause
                {
                    transform.Find(@"_BlackScreen").gameObject.SetActive(true);
                }
                else
                {
                    transform.Find(@"_BlackScreen").gameObject.SetActive(false);
                }
                transform.Find(@"_PlayerStats").gameObject.SetActive(true);
                transform.Find(@"_GameHelpers").gameObject.SetActive(true);
                transform.Find(@"_MarkerSystem").gameObject.SetActive(true);
                transform.Find(@"_ObjectiveSystem").gameObject.SetActive(true);
                transform.Find(@"_SoundManager").gameObject.SetActive(true);
                transform.Find(@"_LightmapManager").gameObject.SetActive(true);
                transform.Find(@"_SniperGameMode").gameObject.SetActive(false);
                transform.Find(@"_GunshipGameMode").gameObject.SetActive(true);
                transform.Find(@"_CorpseDisposalManager").gameObject.SetActive(false);

                // All three activators are turned off before the gunship one is turned on, so
                // exactly one stays active whatever the scene was saved with.
                transform.Find(@"SoftBoostActivationSniper").gameObject.SetActive(false);
                transform.Find(@"SoftBoostActivationMinigun").gameObject.SetActive(false);
                transform.Find(@"SoftBoostActivationGunship").gameObject.SetActive(false);

                transform.Find(@"SoftBoostActivationGunship").gameObject.SetActive(true);

                // GameObject.Find searches the whole scene for an active object by name, not just
                // this object's children; if none is found the step is skipped.
                GameObject parameters = GameObject.Find("_SniperSceneParameters");
                if (parameters != null)
                {
                    parameters.SetActive(false);
                }
            }
            else if (sceneType == SceneType.SCENE_MISSILE)
            {
                // Missile scenes leave the HUD, player object and boost activators as they were
                // saved.
                transform.Find(@"_BlackScreen").gameObject.SetActive(true);
                transform.Find(@"_PlayerStats").gameObject.SetActive(true);
                transform.Find(@"_GameHelpers").gameObject.SetActive(true);
                transform.Find(@"_MarkerSystem").gameObject.SetActive(true);
                transform.Find(@"_ObjectiveSystem").gameObject.SetActive(true);
                transform.Find(@"_SoundManager").gameObject.SetActive(true);
                transform.Find(@"_LightmapManager").gameObject.SetActive(true);
                transform.Find(@"_CameraShake").gameObject.SetActive(true);
                transform.Find(@"_CorpseDisposalManager").gameObject.SetActive(false);
            }
            else if (sceneType == SceneType.SCENE_CHESTOPENING)
            {
                // Chest-opening scenes also hide the Pause Canvas child.
                transform.Find(@"_SniperHUD").gameObject.SetActive(false);
                transform.Find(@"_BlackScreen").gameObject.SetActive(true);
                transform.Find(@"_PlayerStats").gameObject.SetActive(true);
                transform.Find(@"_GameHelpers").gameObject.SetActive(true);
                transform.Find(@"_SniperGamePlayer").gameObject.SetActive(true);
                transform.Find(@"_SoundManager").gameObject.SetActive(true);
                transform.Find(@"Pause Canvas").gameObject.SetActive(false);
                transform.Find(@"_CameraShake").gameObject.SetActive(false);
                transform.Find(@"_CorpseDisposalManager").gameObject.SetActive(false);
            }
        }

        void Update()
        {
            // Reads the type through the static Instance, which is the last SceneCommon to awake
            // and not necessarily this one.
            if (Instance.CurrentSceneType == SceneType.SCENE_SNIPER)
            {
                if (SniperGameMode.GameState != SniperGameMode.GameStates.WON)
                {
                    // Looked up every frame and forced inactive until the sniper state is WON;
                    // once WON, this code stops touching it, so other code can show it.
                    Transform playerHitEffectSystem = transform.Find(@"_PlayerHitEffectSystem");
                    if (playerHitEffectSystem != null)
                    {
                        playerHitEffectSystem.gameObject.SetActive(false);
                    }
                }
            }
        }

        void LateStart()
        {
            // Same disable-all-then-enable-one pattern as the gunship branch: the minigun
            // activator for minigun levels, otherwise the sniper one.
            if (tactical.gamemode.sniper.GameHelpers.IsMinigunLevel == true)
            {
                transform.Find(@"SoftBoostActivationSniper").gameObject.SetActive(false);
                transform.Find(@"SoftBoostActivationMinigun").gameObject.SetActive(false);
                transform.Find(@"SoftBoostActivationGunship").gameObject.SetActive(false);
                transform.Find(@"SoftBoostActivationMinigun").gameObject.SetActive(true);
            }
            else
            {
                transform.Find(@"SoftBoostActivationSniper").gameObject.SetActive(false);
                transform.Find(@"SoftBoostActivationMinigun").gameObject.SetActive(false);
                transform.Find(@"SoftBoostActivationGunship").gameObject.SetActive(false);
                transform.Find(@"SoftBoostActivationSniper").gameObject.SetActive(true);
            }
        }
    }
}
