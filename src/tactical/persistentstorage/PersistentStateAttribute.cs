/*
 * Marks a field with the StorageType it should be persisted to. UseLocalStorage and
 * UseCloudStorage compare that value with STORAGE_LOCAL and STORAGE_CLOUD, so any other
 * StorageType value makes both properties false.
 */
using System;

namespace tactical.persistentstorage
{
    [AttributeUsage(AttributeTargets.Field)]
    public class PersistentStateAttribute : Attribute
    {
        private StorageType storageType;

        /// <summary>
        /// Constructor for attribute.
        /// </summary>
        /// <param name="type">StorageType to use for this storage slot.</param>
        public PersistentStateAttribute(StorageType type) { storageType = type; }

        /// <summary>
        /// Private parameterless constructor, so every use of the attribute has to name a
        /// StorageType.
        /// </summary>
        private PersistentStateAttribute() { } // Don't use arguments

        /// <summary>
        /// True if attribute is defined to use local storage.
        /// </summary>
        public bool UseLocalStorage
        {
            get { return storageType == StorageType.STORAGE_LOCAL; }
        }

        /// <summary>
        /// True if attribute is defined to use cloud storage.
        /// </summary>
        public bool UseCloudStorage
        {
            get { return storageType == StorageType.STORAGE_CLOUD; }
        }
    }
}
