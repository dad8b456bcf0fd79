/*
 * Saves and loads a per-user file in Unity's persistent data path. The file holds pairs of
 * strings, each pair being an item name and its value, each encrypted separately with
 * EncryptionHelpers under one fixed passphrase and written with BinaryWriter's length-prefixed
 * string format. Saving takes three calls that share the static binaryWriter: StartSaveData opens
 * the file, SaveDataItem appends one pair, and StopSaveData flushes and closes. LoadData decrypts
 * every pair into the static loadedData dictionary, and HasField and GetFieldValue then parse
 * values back to the requested type. Lists are stored as colon-separated text by
 * ConvertListToString and ConvertStringToList.
 */
using System.Collections.Generic;	// List, IList
using System.Text;					// UTF8Encoding
using System;						// Type
using System.IO;					// BinaryReader
using VoxelBusters.NativePlugins;	// NPBinding, User
using UnityEngine;

namespace tactical.persistentstorage 
{	
	/// <summary>
	/// All members are static, so the state is shared by every instance.
	/// </summary>
	public class LocalDataHandler : MonoBehaviour
	{
		/// <summary>
		/// Set by StartSaveData and used by SaveDataItem and StopSaveData. It is null before the
		/// first StartSaveData, in which case those methods return false from their catch blocks.
		/// </summary>
		static BinaryWriter binaryWriter = null; 	// Used when saving data
		/// <summary>
		/// Keyed by the decrypted item name and cleared at the start of each LoadData. After a
		/// failed load it holds only the items read before the failure.
		/// </summary>
		static Dictionary<string, string> loadedData = new Dictionary<string, string>(); // Used when loading data
		/// <summary>
		/// Only a fully successful LoadData sets this to true. Nothing here sets it back to false
		/// except the setter.
		/// </summary>
		static bool hasLocalData = false;			// If true, there is data available that we can load which has been stored on this device
		/// <summary>
		/// Reset at the start of each LoadData. It is set for an empty file, or for an item whose
		/// name or value fails to decrypt or whose name is empty. An unreadable stream returns
		/// false without setting it.
		/// </summary>
		static bool dataIsCorrupted = false;			// If true, have been unsuccesful to load loacl data		
		
		/// <summary>
		/// Gets or sets the timestamp from local data.
		/// </summary>
		/// <value>The time stamp.</value>
		public static System.DateTime TimeStamp 
		{
			get;
			set;
		}

		/// <summary>
		/// If true, there is data available that could be loaded.
		/// </summary>
		/// <value><c>true</c> if has cloud data; otherwise, <c>false</c>.</value>
		public static bool HasLocalData 
		{
			get {
				return hasLocalData;
			}
			set {
				hasLocalData = value;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether loaded data is corrupted or not.
		/// </summary>
		/// <value><c>true</c> if data is corrupted; otherwise, <c>false</c>.</value>
		public static bool DataIsCorrupted
		{
			get { 
				return dataIsCorrupted; 
			}
		}		
		
		
		/// <summary>
		/// Converts a list to its string representation.
		/// </summary>
		/// <returns>String representation of list given as argument.</returns>
		/// <param name="list">List to convert.</param>
		static string ConvertListToString<T>(List<T> list) 
		{
			// Joins the elements with ':' and adds no trailing separator. For example, [1, -2, 3]
			// becomes "1:-2:3", and an empty list becomes an empty string.
			string listAsString = string.Empty;
			for(int i = 0; i < list.Count; i++)
			{
				listAsString += list[i];
				if(i < list.Count - 1)
				{
					listAsString += ":";
				}
			}
			return listAsString;
		}
		
		
		/// <summary>
		/// Converts a string to its list representation.
		/// </summary>
		/// <returns>List representation of string given as argument.</returns>
		/// <param name="listAsString">String that should contain a list.</param>
		static List<T> ConvertStringToList<T>(string listAsString) 
		{
			// Inverse of ConvertListToString. Splitting "" gives one empty element, which the
			// checks below turn into an empty list. For example, "1:-2:3" becomes [1, -2, 3].
			string[] stringElements = listAsString.Split(':');	
			// The element parser is chosen by T, and any T other than int or float is parsed as
			// sbyte.
			if(typeof(T) == typeof(int))
			{
				// Convert into int32
				List<int> list = new List<int>();
				// Only the first element is checked for emptiness, so "" gives an empty list but
				// "1::2" makes int.Parse throw on the middle element.
				if(stringElements[0] != string.Empty)
				{
					for(int i = 0; i < stringElements.Length; i++)
					{
						list.Add(int.Parse(stringElements[i]));					
					}
				}
				// The concrete List<int> goes through Convert.ChangeType so it can be cast to
				// List<T>. This works because T is int on this path.
				return (List<T>) Convert.ChangeType(list, typeof(List<T>));
			}
			else if(typeof(T) == typeof(float))
			{
				// Convert into floats
				List<float> list = new List<float>();
				if(stringElements[0] != string.Empty)
				{
					for(int i = 0; i < stringElements.Length; i++)
					{
						// float.Parse uses the current culture, the same culture that ToString
						// used when the list was saved.
						list.Add(float.Parse(stringElements[i]));					
					}
				}				
				return (List<T>) Convert.ChangeType(list, typeof(List<T>));
			}
			else  // Assume sbyte
			{
				// Convert into sbyte
				List<sbyte> list = new List<sbyte>();
				if(stringElements[0] != string.Empty)
				{
					for(int i = 0; i < stringElements.Length; i++)
					{
						// sbyte.Parse throws for any value outside -128..127.
						list.Add(sbyte.Parse(stringElements[i]));					
					}
				}					
				return (List<T>) Convert.ChangeType(list, typeof(List<T>));
			}			
		}
		
		
		
		/// <summary>
		/// Clears all local data for current player.
		/// </summary>
		public static void ClearAllLocalData()
		{
			// Deletes both the current user's file and the shared default.dat.
			// CreateSaveFileForCurrentUser therefore has no source to copy until default.dat is
			// written again.
			DeleteData(Application.persistentDataPath + "/" + NPBinding.GameServices.LocalUser.Identifier + ".dat");
			DeleteData(Application.persistentDataPath + "/default.dat");
		}


        /// <summary>
        /// Does data file exist on this device.
        /// </summary>
        /// <param name="fileNameAndPath">File name and path in persistent data store.</param>
        /// <returns>True if a file exist with the given name.</returns>
        public static bool HasData(string fileNameAndPath)
	    {
            // Checks existence only. LoadData additionally treats a zero-length file as corrupted.
            return File.Exists(fileNameAndPath);
	    }

		
		/// <summary>
		/// Deletes a data file.
		/// </summary>
		/// <returns>True if file is succesfully deleted, otherwise false.</returns>
		/// <param name="fileNameAndPath">File name and path in persistent data store.</param>
		public static bool DeleteData(string fileNameAndPath)
		{
            Debug.Log("LoadSave: Deleting file " + fileNameAndPath);
      		
			try
			{
				// File.Delete does not throw when the file itself is missing, so that case still
				// reports true. Exceptions come from invalid paths, missing directories or access
				// problems.
				File.Delete(fileNameAndPath);
			}		
			catch
			{
				Debug.Log("LoadSave: Delete file failed");
				return false;	
			}		

			Debug.Log("LoadSave: File deleted");
			return true;
		}

				
		/// <summary>
		/// Creates a save file for current user.
		/// </summary>
		/// <returns>True of save file is created.</returns>
		public static bool CreateSaveFileForCurrentUser()
		{
			string sourceFilename = Application.persistentDataPath + "/default.dat";
			string filename = Application.persistentDataPath + "/" + NPBinding.GameServices.LocalUser.Identifier + ".dat";

			// Make a copy of the "empty save file"
			try
			{
				// File.Copy without the overwrite option throws if the user's file already exists
				// or default.dat is missing, and both cases return false.
				File.Copy(sourceFilename, filename);
				Debug.Log("LoadSave: Created save-file for user " + NPBinding.GameServices.LocalUser.Name);
			}
			catch
			{
				Debug.Log("LoadSave: Failed creating save-file for user " + NPBinding.GameServices.LocalUser.Name);
				return false;
			}
			return true;			
		}
		

		/// <summary>
		/// Starts saving data by open a data file for saving content.
		/// </summary>
        /// <param name="fileNameAndPath">File name and path in persistent data store.</param>
        /// <returns>True if data file was opened, otherwise false.</returns>
		public static bool StartSaveData(string fileNameAndPath)
		{
            Debug.Log("LoadSave: Start saving local data to: " + fileNameAndPath);

			// Try to create file
			try
			{
				// Open file with write mode.
                binaryWriter = new BinaryWriter(File.Open(fileNameAndPath, FileMode.Create));
			}
			catch
			{
				return false;
			}
			
			// FileMode.Create has already truncated any existing file at this point, so a save
			// that never writes an item leaves an empty file, which LoadData reports as corrupted.
			return true;
		}

		/// <summary>
		/// Saves a data item to data file.
		/// </summary>
		/// <returns>True if item is succesfully saved, otherwise false.</returns>
		/// <param name="name">Name of data item.</param>
		/// <param name="value">Value of data item.</param>
		public static bool SaveDataItem(string name, object value)
		{
			// Add the item
			try 
			{
				// Symbol name
				binaryWriter.Write(EncryptionHelpers.EncryptString(name, "<LOCAL_DATA_PASSPHRASE>"));

				// Symbol value
				Type t = value.GetType();
				// Types are matched exactly. A null value has already thrown on GetType and
				// returned false, and any other list type falls through to ToString.
				if (t == typeof(List<int>))
				{
					binaryWriter.Write(EncryptionHelpers.EncryptString(ConvertListToString((List<int>)value), "<LOCAL_DATA_PASSPHRASE>"));
				}
				else if (t == typeof(List<float>))
				{
					binaryWriter.Write(EncryptionHelpers.EncryptString(ConvertListToString((List<float>)value), "<LOCAL_DATA_PASSPHRASE>"));
				}
				else if(t == typeof(List<sbyte>))
				{
					binaryWriter.Write(EncryptionHelpers.EncryptString(ConvertListToString((List<sbyte>)value), "<LOCAL_DATA_PASSPHRASE>"));
				}
				else // Anything else uses ToString()
				{
					// Other values are stored as their ToString text. For example, true becomes
					// "True", which bool.Parse in GetFieldValue accepts.
					binaryWriter.Write(EncryptionHelpers.EncryptString(value.ToString(), "<LOCAL_DATA_PASSPHRASE>"));
				}
			}
			catch
			{
				return false;
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Stop saving data by closing current data file.
		/// </summary>
		/// <returns>True if current data file is properly closed, otherwise false.</returns>
		public static bool StopSaveData()
		{
            Debug.Log("LoadSave: Done saving local data");
      		
			// Try to close output file
			try
			{
				// Closing the writer also closes the FileStream opened in StartSaveData.
				binaryWriter.Flush();
				binaryWriter.Close();
			}
			catch
			{
				return false;	
			}		

			return true;
		}
		

		/// <summary>
		/// Loads the data from a file.
		/// </summary>
		/// <returns>True if succesfully load all data items from a file, otherwise false.</returns>
        /// <param name="fileNameAndPath">File name and path in persistent data store.</param>
		public static bool LoadData(string fileNameAndPath)
		{
            Debug.Log("LoadSave: Start loading local data from: " + fileNameAndPath);

			// Cleared before the existence check, so even a missing file leaves no data from an
			// earlier load in loadedData.
			loadedData.Clear();
			dataIsCorrupted = false;
			
			// Binary Reader
			BinaryReader binaryReader = null;
			
			if (!File.Exists(fileNameAndPath))
			{
				return false;
			}

			// Check if file is empty
            if (new FileInfo(fileNameAndPath).Length == 0)
			{
				// A zero-length file counts as corrupted rather than missing.
				dataIsCorrupted = true;
				return false;
			}
			
			// Try to open file
			try
			{
                // If the file is locked or removed after the checks above, this returns false
                // without flagging corruption.
                binaryReader = new BinaryReader(File.Open(fileNameAndPath, FileMode.Open));
			}
			catch
			{
				return false;
			}

			// Loop for loading
			while(true)
			{
				// Symbol name
				string symbolName=null;
				string symbolValue=null;
				
				try
				{
					symbolName = null;
					symbolValue = null;
					// At the end of the stream both strings stay null, which ends the loop. If the
					// file ends after a name but before its value, ReadString throws.
					if(binaryReader.BaseStream.Position != binaryReader.BaseStream.Length)
					{
						symbolName = binaryReader.ReadString();
						symbolValue = binaryReader.ReadString();
					}
				}
				catch
				{
					// Truncated or malformed length prefixes end up here. Items read earlier stay
					// in loadedData.
					binaryReader.Close();
					return false;									
				}
						
				if((symbolName == null) || (symbolValue == null))
				{
					break;
				}
				else
				{
					symbolName = EncryptionHelpers.DecryptString(symbolName, "<LOCAL_DATA_PASSPHRASE>");
					symbolValue = EncryptionHelpers.DecryptString(symbolValue, "<LOCAL_DATA_PASSPHRASE>");

					// DecryptString signals failure with null. An empty name is also rejected,
					// while an empty value is accepted.
					if((symbolName == null) || (symbolName.Length == 0) || (symbolValue == null))
					{
						dataIsCorrupted = true;
						binaryReader.Close();
						return false;	// Data is corrupted!
					}
				}
				
				// Names must be unique in the file: Add throws ArgumentException on a repeated
				// name, and this call is outside the try.
				loadedData.Add(symbolName, symbolValue);
			}
			
			// Close file
			try
			{
				binaryReader.Close();
			}
			catch
			{
				return false;	
			}		
			
			Debug.Log("LoadSave: Done loading lodal data");
			// Only a complete read reaches this point. Failures do not clear a true value left by
			// an earlier load.
			hasLocalData = true;
			return true;
		}
		
		/// <summary>
		/// Check whether a named data item exist or not.
		/// </summary>
		/// <returns>True if named item exist, otherwise false.</returns>
		/// <param name="name">Name of data item.</param>
		public static bool HasField(string name)
		{
			// Answers for the last LoadData only. Before any load it returns false for every name.
			return loadedData.ContainsKey(name);
		}

		/// <summary>
		/// Gets the value of data item.
		/// </summary>
		/// <returns>Value of data item with specified name.</returns>
		/// <param name="name">Name of symbol.</param>        
		public static T GetFieldValue<T>(string name)
        {
			Type t = typeof(T);
			// Throws KeyNotFoundException for an unknown name, so call HasField first.
			string symbolValue = loadedData[name];
					
            // Each branch parses the stored text and passes it through ChangeType so it can be
            // returned as T. For example, "42" with T = int gives 42.
            if(t == typeof(bool))
			{
				return (T) System.Convert.ChangeType(bool.Parse(symbolValue), t);
			}
			else if(t == typeof(int))
			{
				return (T) System.Convert.ChangeType(int.Parse(symbolValue), t);
			}
			else if(t == typeof(long))
			{
				return (T) System.Convert.ChangeType(long.Parse(symbolValue), t);
			}
			else if(t == typeof(float))
			{
				return (T) System.Convert.ChangeType(float.Parse(symbolValue), t);
			}
			else if(t == typeof(double))
			{
				return (T) System.Convert.ChangeType(double.Parse(symbolValue), t);
			}
			else if(t == typeof(string))
			{
				return (T) System.Convert.ChangeType(symbolValue, t);
			}
            else if (t == typeof(List<int>))
            {
                // Lists reuse ConvertStringToList, so an empty stored string gives an empty list.
                return (T)System.Convert.ChangeType(ConvertStringToList<int>(symbolValue), t);
            }
            else if (t == typeof(List<float>))
			{
				return (T) System.Convert.ChangeType(ConvertStringToList<float>(symbolValue), t);
			}
			else if(t == typeof(List<sbyte>))
			{
				return (T) System.Convert.ChangeType(ConvertStringToList<sbyte>(symbolValue), t);
			}
			
			// Type not supporten. We should try to add a casting above instead of doing this!
			return default(T);			
		}
	}
}
