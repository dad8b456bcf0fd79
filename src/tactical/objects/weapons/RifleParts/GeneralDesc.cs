namespace tactical.objects.weapons.RifleParts
{
	/// <summary>
	/// General rifle parameters: the scope zoom range (field of view = 60 / zoom).
	/// </summary>
	[System.Serializable]
	public class GeneralDesc
	{
		public float MinZoom = 2f;
		public float MaxZoom = 8f;
	}
}
