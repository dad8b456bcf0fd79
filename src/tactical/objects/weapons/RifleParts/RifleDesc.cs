namespace tactical.objects.weapons.RifleParts
{
	/// <summary>
	/// Base stats of a rifle asset.
	/// </summary>
	[System.Serializable]
	public class RifleDesc
	{
		public GeneralDesc General = new GeneralDesc();
	}
}
