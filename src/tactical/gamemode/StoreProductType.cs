namespace tactical.gamemode
{
	/// <summary>
	/// Category of a store product.
	/// </summary>
	public enum StoreProductType
	{
		PRODUCT_WEAPON
	}
}
