// Stand-in for NPBinding (VoxelBusters Native Plugins): the plug-in's hidden object that holds GameServices and CloudServices and answers their calls on a later frame.
using UnityEngine;
using VoxelBusters.NativePlugins;

public class NPBinding : Stubs.ServiceObject<NPBinding>
{
	private GameServices gameServices;
	private CloudServices cloudServices;

	public static GameServices GameServices
	{
		get { return Instance.gameServices; }
	}

	public static CloudServices CloudServices
	{
		get { return Instance.cloudServices; }
	}

	private void Awake()
	{
		gameServices = gameObject.AddComponent<GameServices>();
		cloudServices = gameObject.AddComponent<CloudServices>();
	}
}
