/*
 * Keeps 3D HUD items at fixed offsets from a corner or edge of the HUD camera's view, so they stay
 * in place when the aspect ratio or field of view changes. For each item, the code projects its
 * position onto the camera's forward axis to get a depth. It then computes the half-height and
 * half-width of the view at that depth and builds an anchor point on that plane. SavePositions
 * stores each item's offset from its anchor. ResetPositions, run at Start, moves each item to its
 * anchor plus the saved offset. Both paths use the same anchor calculation.
 */
using System;
using UnityEngine;

namespace tactical.menu
{
	public class HUDPositioner : MonoBehaviour
	{
		[SerializeField] private Camera hudCamera = null;
		[SerializeField] private HUDItem[] hudItems = null;

		// Use this for initialization
		void Start()
		{
			ResetPositions();
		}

		// Update is called once per frame
		void Update()
		{

		}

		private void SavePositions()
		{

			// Without a camera, the code only logs a message and leaves every offset unchanged.
			if (!hudCamera)
			{
				Debug.Log("No HUD camera assigned in inspector");
				return;
			}

			for (int i = 0; i < hudItems.Length; i++)
			{
				hudItems[i].offset = CalculateOffset(hudItems[i]);
			}
		}

		private Vector3 CalculateOffset(HUDItem item)
		{
			Transform camera = hudCamera.transform;
			Transform hudItem = item.hudItem;

			float distance = Vector3.Distance(hudItem.position, camera.position);

			Vector3 itemDirection = hudItem.position - camera.position;
			Vector3 cameraDirection = camera.forward;

			float angle = Vector3.Angle(itemDirection, cameraDirection);

			// The cosine of the angle between the item direction and forward, times the distance,
			// projects the item onto the view axis. For example, 10 units at 60° gives a depth of
			// 5.
			float cosAngle = Mathf.Cos(angle * Mathf.Deg2Rad);

			float depth = cosAngle * distance;

			Vector3 cameraPosition = camera.position;

			// fieldOfView is the full vertical angle, so it is halved here and converted to
			// radians for Tan.
			float vfov = hudCamera.fieldOfView / 2f * Mathf.Deg2Rad;

			float aspect = hudCamera.aspect;

			// This gives the half-height of the view at the item's depth, and the half-width
			// follows from the aspect ratio. For example, a 60° field of view at depth 10 gives a
			// height of about 5.77, and at 16:9 a width of about 10.26.
			float height = depth * Mathf.Tan(vfov);
			float width = height * aspect;

			Vector3 anchorPoint = Vector3.zero;

			// Each anchor lies on the plane at the item's depth. The left and right anchors sit
			// one half-width to the side, the centre anchors sit on the axis, and the upper and
			// lower anchors sit one half-height up or down.
			switch (item.anchor)
			{
				case AnchorPoint.UpperLeft:
					anchorPoint = cameraPosition - camera.right * width;
					anchorPoint += camera.up * height;
					anchorPoint += camera.forward * (depth);
					break;
				case AnchorPoint.UpperCenter:
					anchorPoint = cameraPosition - camera.right * 0f;
					anchorPoint += camera.up * height;
					anchorPoint += camera.forward * (depth);
					break;
				case AnchorPoint.UpperRight:
					anchorPoint = cameraPosition + camera.right * width;
					anchorPoint += camera.up * height;
					anchorPoint += camera.forward * (depth);
					break;
				case AnchorPoint.LowerLeft:
					anchorPoint = cameraPosition - camera.right * width;
					anchorPoint -= camera.up * height;
					anchorPoint += camera.forward * (depth);
					break;
				case AnchorPoint.LowerCenter:
					anchorPoint = cameraPosition + camera.right * 0f;
					anchorPoint -= camera.up * height;
					anchorPoint += camera.forward * (depth);
					break;
				case AnchorPoint.LowerRight:
					anchorPoint = cameraPosition + camera.right * width;
					anchorPoint -= camera.up * height;
					anchorPoint += camera.forward * (depth);
					break;
			}
			// The offset is a world-space vector from the anchor to the item.
			return hudItem.position - anchorPoint;
		}

		private void ResetPositions()
		{
			// Without a camera, the items stay where they were placed.
			if (!hudCamera)
			{
				Debug.Log("No HUD camera assigned in inspector");
				return;
			}

			for (int i = 0; i < hudItems.Length; i++)
			{
				RepositionItem(hudItems[i]);
			}
		}

		private void RepositionItem(HUDItem item)
		{
			Vector3 savedOffset = item.offset;

			Transform camera = hudCamera.transform;
			Transform hudItem = item.hudItem;

			// Depth is measured from the item's current position before it moves, so the anchor
			// plane is placed at the depth the item already has.
			float distance = Vector3.Distance(hudItem.position, camera.position);

			Vector3 itemDirection = hudItem.position - camera.position;
			Vector3 cameraDirection = camera.forward;

			float angle = Vector3.Angle(itemDirection, cameraDirection);

			float cosAngle = Mathf.Cos(angle * Mathf.Deg2Rad);

			float depth = cosAngle * distance;

			Vector3 cameraPosition = camera.position;

			float vfov = hudCamera.fieldOfView / 2f * Mathf.Deg2Rad;

			float aspect = hudCamera.aspect;

			float height = depth * Mathf.Tan(vfov);
			float width = height * aspect;

			Vector3 anchorPoint = Vector3.zero;

			switch (item.anchor)
			{
				case AnchorPoint.UpperLeft:
					anchorPoint = cameraPosition - camera.right * width;
					anchorPoint += camera.up * height;
					anchorPoint += camera.forward * (depth);
					break;
				case AnchorPoint.UpperCenter:
					anchorPoint = cameraPosition - camera.right * 0f;
					anchorPoint += camera.up * height;
					anchorPoint += camera.forward * (depth);
					break;
				case AnchorPoint.UpperRight:
					anchorPoint = cameraPosition + camera.right * width;
					anchorPoint += camera.up * height;
					anchorPoint += camera.forward * (depth);
					break;
				case AnchorPoint.LowerLeft:
					anchorPoint = cameraPosition - camera.right * width;
					anchorPoint -= camera.up * height;
					anchorPoint += camera.forward * (depth);
					break;
				case AnchorPoint.LowerCenter:
					anchorPoint = cameraPosition + camera.right * 0f;
					anchorPoint -= camera.up * height;
					anchorPoint += camera.forward * (depth);
					break;
				case AnchorPoint.LowerRight:
					anchorPoint = cameraPosition + camera.right * width;
					anchorPoint -= camera.up * height;
					anchorPoint += camera.forward * (depth);
					break;
			}

			// The same world-space offset is added to the recomputed anchor. This keeps the item's
			// relation to that corner when the view's size changes.
			hudItem.position = anchorPoint + savedOffset;
		}


		private enum AnchorPoint
		{
			UpperLeft,
			UpperCenter,
			UpperRight,
			LowerLeft,
			LowerCenter,
			LowerRight
		}

		/// <summary>
		/// Serializable, so items can be listed and edited in the inspector.
		/// </summary>
		[Serializable]
		private class HUDItem
		{
			public Transform hudItem;
			public AnchorPoint anchor;
			public Vector3 offset;
		}
	}
}
