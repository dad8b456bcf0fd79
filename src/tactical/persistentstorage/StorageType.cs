namespace tactical.persistentstorage
{
	/// <summary>
	/// Where a [PersistentState] field is kept. STORAGE_LOCAL must stay 0: StorageManager only
	/// marks cloud fields and treats the default value as local.
	/// </summary>
	public enum StorageType
	{
		STORAGE_LOCAL = 0,
		STORAGE_CLOUD
	}
}
