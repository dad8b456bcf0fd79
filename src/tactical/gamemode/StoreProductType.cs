namespace tactical.gamemode
{
	/// <summary>
	/// Category of a store product. The soft boost kinds are listed one by one, as pack contents
	/// name them.
	/// </summary>
	public enum StoreProductType
	{
		PRODUCT_CASH,
		PRODUCT_GOLD,
		PRODUCT_PACK,
		PRODUCT_SOFTBOOST_AIRSTRIKE,
		PRODUCT_SOFTBOOST_ADDMARKERS,
		PRODUCT_SOFTBOOST_DAMAGEBOOST,
		PRODUCT_SOFTBOOST_AUTOAIM,
		PRODUCT_SOFTBOOST_WOLFPACK,
		PRODUCT_SOFTBOOST_PIERCING,
		PRODUCT_PINCHPOINTS,
		PRODUCT_WEAPON
	}
}
