using System;
using UnityEngine;
using tactical.misc;

namespace tactical.menu
{
	/// <summary>
	/// 3-D rifle viewer of the weapon store. Shows the models of the rifle in view at its store
	/// position and scale, shrinks it away when the store starts changing rifle and grows the next
	/// one in, spins it once on a buy or upgrade, and zooms in on a double tap on the rifle (out
	/// on the next one). Weapon changes are disabled while a swap or spin runs or while zoomed in.
	/// </summary>
	public class SniperRifleDisplayer : MonoBehaviour
	{
		[SerializeField] private float zoomScale = 1.5f;
		[SerializeField] private float upgradeSpinTime = 0.6f;

		public event Action zoomingIn;
		public event Action zoomingOut;
		public event Action enableChangeWeapon;
		public event Action disableChangeWeapon;

		private WeaponScriptableObject currentWeapon;
		private GameObject[] currentModels = new GameObject[0];
		/// <summary>
		/// First collider on the shown models; the double tap has to hit it.
		/// </summary>
		private Collider currentCollider;

		private Vector3 initialScale;
		private Quaternion initialRotation;

		/// <summary>
		/// 0 = shrunk away, 1 = fully shown.
		/// </summary>
		private float visibility = 1f;
		private bool hiding;
		private float swapDuration;
		private float spinTimer;
		private bool zoomedIn;
		private float zoomFactor = 1f;
		private bool canChange = true;

		void Awake()
		{
			initialScale = transform.localScale;
			initialRotation = transform.rotation;
		}

		/// <summary>
		/// Shows weapon. A different rifle replaces the shown models; after OnStartChangingWeapon
		/// it grows in over the same duration the old one shrank.
		/// </summary>
		public void SetWeapon(WeaponScriptableObject weapon)
		{
			hiding = false;
			if (weapon == currentWeapon)
			{
				return;
			}

			foreach (GameObject model in currentModels)
			{
				Destroy(model);
			}

			currentWeapon = weapon;
			currentCollider = null;
			int count = weapon.weaponPrefabs != null ? weapon.weaponPrefabs.Count : 0;
			currentModels = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				GameObject model = Instantiate(weapon.weaponPrefabs[i], transform.position, transform.rotation, transform) as GameObject;
				model.transform.localPosition = weapon.inStorePosition;
				model.transform.localScale = Vector3.one * weapon.inStoreScale;
				currentModels[i] = model;

				if (currentCollider == null)
				{
					currentCollider = model.GetComponentInChildren<Collider>();
				}
			}
			Debug.Log("SniperRifleDisplayer: Showing " + weapon.weaponName);
		}

		/// <summary>
		/// Starts shrinking the shown rifle away over duration seconds; the store sets the next
		/// rifle when its own change timer runs out.
		/// </summary>
		public void OnStartChangingWeapon(float duration)
		{
			swapDuration = duration;
			hiding = true;
			UpdateCanChange();
		}

		/// <summary>
		/// Spins the rifle once around its up axis to show off a buy or upgrade.
		/// </summary>
		public void OnUpgrade()
		{
			transform.rotation = initialRotation;
			spinTimer = upgradeSpinTime;
			UpdateCanChange();
		}

		void Update()
		{
			float swapStep = swapDuration > 0f ? Time.deltaTime / swapDuration : 1f;
			if (hiding)
			{
				visibility = Mathf.Clamp(visibility - swapStep, 0f, 1f);
			}
			else if (visibility < 1f)
			{
				visibility = Mathf.Clamp(visibility + swapStep, 0f, 1f);
			}

			if (spinTimer > 0f)
			{
				spinTimer -= Time.deltaTime;
				if (spinTimer > 0f)
				{
					transform.Rotate(new Vector3(0f, 360f * Time.deltaTime / upgradeSpinTime, 0f));
				}
				else
				{
					transform.rotation = initialRotation;
				}
			}

			if (currentCollider != null && Camera.main != null && InputHelper.HandleDoubleClick(currentCollider, Camera.main))
			{
				zoomedIn = !zoomedIn;
				if (zoomedIn)
				{
					if (zoomingIn != null) zoomingIn();
				}
				else
				{
					if (zoomingOut != null) zoomingOut();
				}
			}

			zoomFactor = Mathf.Lerp(zoomFactor, zoomedIn ? zoomScale : 1f, Time.deltaTime * 5);
			transform.localScale = initialScale * (visibility * zoomFactor);

			UpdateCanChange();
		}

		/// <summary>
		/// Raises enableChangeWeapon or disableChangeWeapon when the state flips.
		/// </summary>
		private void UpdateCanChange()
		{
			bool can = !hiding && visibility >= 1f && spinTimer <= 0f && !zoomedIn;
			if (can == canChange)
			{
				return;
			}

			canChange = can;
			if (canChange)
			{
				if (enableChangeWeapon != null) enableChangeWeapon();
			}
			else
			{
				if (disableChangeWeapon != null) disableChangeWeapon();
			}
		}
	}
}
