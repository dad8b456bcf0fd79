/*
 * Sets StorageManager.MemoryTraceEnabled when the component is enabled or disabled, driven by four
 * inspector flags. On non-mobile platforms both events always turn tracing off, whatever the flags
 * say. On mobile, the activate flag for an event takes precedence over the deactivate flag, and
 * when neither is set the current value is left unchanged.
 */
using UnityEngine;

namespace tactical.persistentstorage
{
	/// <summary>
	/// Memory trace save activation.
	/// </summary>
	public class MemoryTraceSaveActivation	: MonoBehaviour
	{
        #region Member variables

        /// <summary>
        /// True if memory trace should be switched on when activated.
        /// </summary>
        [SerializeField] private bool activateOnEnable;

        /// <summary>
        /// True if memory trace should be switched on when deactivated.
        /// </summary>
        [SerializeField] private bool activateOnDisable;

        /// <summary>
        /// True if memory trace should be switched off when activated.
        /// </summary>
        [SerializeField] private bool deactivateOnEnable;

        /// <summary>
        /// True if memory trace should be switched off when deactivated.
        /// </summary>
        [SerializeField] private bool deactivateOnDisable;

		#endregion // Member variables
        
		#region MonoBehaviour implementation

        /// <summary>
        /// Update memory trace
        /// </summary>
        private void OnEnable()
        {
            // Non-mobile runs force tracing off before any flag is considered.
            if(Application.isMobilePlatform == false)
            {
                StorageManager.MemoryTraceEnabled = false;
            }
            else if(activateOnEnable)
            {
                Debug.Log ("LoadSave: MemoryTrace - activate on enable");
                StorageManager.MemoryTraceEnabled = true;
            }
            else if(deactivateOnEnable)
            {
                Debug.Log ("LoadSave: MemoryTrace - deactivate on enable");
                StorageManager.MemoryTraceEnabled = false;
            }
        }

        /// <summary>
        /// Update memory trace
        /// </summary>
        private void OnDisable()
        {
            // Same order of checks as OnEnable, using the flags for disabling.
            if(Application.isMobilePlatform == false)
			{
				StorageManager.MemoryTraceEnabled = false;
			}
            else if(activateOnDisable)
            {
                Debug.Log ("LoadSave: MemoryTrace - activate on disable");
                StorageManager.MemoryTraceEnabled = true;
            }
            else if(deactivateOnDisable)
            {
                Debug.Log ("LoadSave: MemoryTrace - deactivate on disable");
                StorageManager.MemoryTraceEnabled = false;
            }
        }

		#endregion // MonoBehaviour implementation
   
    }
}
