// Stand-in for VoxelBusters.NativePlugins.CloudServices (Native Plugins cloud key-value store): the signed-in user's cloud is a JSON file in Application.persistentDataPath; Synchronise pushes local changes, pulls the rest and answers on a later frame; this device's copy, unsent changes too, is kept in cloud_device_<user>.json across restarts.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public enum eCloudDataStoreValueChangeReason
	{
		SERVER
	}

	public class CloudServices : MonoBehaviour
	{
		public delegate void KeyValueStoreChangedExternallyResponse(eCloudDataStoreValueChangeReason _reason, string[] _changedKeys);
		public delegate void SynchroniseCompletion(bool _success);

		public static event KeyValueStoreChangedExternallyResponse KeyValueStoreDidChangeExternallyEvent;
		public static event SynchroniseCompletion KeyValueStoreDidSynchroniseEvent;

		// This device's copy of the store, and the keys set or removed here since the last sync.
		private readonly Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
		private readonly HashSet<string> localChanges = new HashSet<string>();
		private string userId;
		private bool neverAnswerNextSynchronise;

		// Binds the store to the signed-in user; another user starts from an empty copy.
		public virtual void Initialise()
		{
			string user = NPBinding.GameServices.LocalUser.Identifier;
			if (user != userId)
			{
				userId = user;
				values.Clear();
				localChanges.Clear();
				if (File.Exists(DevicePath()))
				{
					DeviceCopy copy = JsonSerializer.Deserialize<DeviceCopy>(File.ReadAllText(DevicePath()));
					foreach (KeyValuePair<string, JsonElement> pair in copy.Values)
					{
						values[pair.Key] = pair.Value;
					}
					localChanges.UnionWith(copy.Changes);
				}
			}
		}

		// What a device store keeps on disk: its values and the changes not yet sent.
		private class DeviceCopy
		{
			public Dictionary<string, JsonElement> Values { get; set; }
			public List<string> Changes { get; set; }
		}

		private string DevicePath()
		{
			return Path.Combine(Application.persistentDataPath, "cloud_device_" + (userId ?? NPBinding.GameServices.LocalUser.Identifier) + ".json");
		}

		private void SaveDeviceCopy()
		{
			File.WriteAllText(DevicePath(), JsonSerializer.Serialize(new DeviceCopy { Values = values, Changes = localChanges.ToList() }));
		}

		public virtual bool Synchronise()
		{
			if (neverAnswerNextSynchronise)
			{
				neverAnswerNextSynchronise = false;
				return true;
			}
			NPBinding.Later(SynchroniseNow);
			return true;
		}

		// Test hook: the next Synchronise never answers (as when the cloud cannot be reached).
		public static void NeverAnswerNextSynchronise()
		{
			NPBinding.CloudServices.neverAnswerNextSynchronise = true;
		}

		private void SynchroniseNow()
		{
			string path = Path.Combine(Application.persistentDataPath, "cloud_" + (userId ?? NPBinding.GameServices.LocalUser.Identifier) + ".json");
			Dictionary<string, JsonElement> cloud = File.Exists(path)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
				: new Dictionary<string, JsonElement>();

			foreach (string key in localChanges)
			{
				JsonElement value;
				if (values.TryGetValue(key, out value))
				{
					cloud[key] = value;
				}
				else
				{
					cloud.Remove(key);
				}
			}
			localChanges.Clear();
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(path, JsonSerializer.Serialize(cloud));

			List<string> changedKeys = new List<string>();
			foreach (KeyValuePair<string, JsonElement> pair in cloud)
			{
				JsonElement local;
				if (!values.TryGetValue(pair.Key, out local) || local.GetRawText() != pair.Value.GetRawText())
				{
					values[pair.Key] = pair.Value;
					changedKeys.Add(pair.Key);
				}
			}
			foreach (string key in values.Keys.Where(k => !cloud.ContainsKey(k)).ToList())
			{
				values.Remove(key);
				changedKeys.Add(key);
			}

			SaveDeviceCopy();

			if (changedKeys.Count > 0 && KeyValueStoreDidChangeExternallyEvent != null)
			{
				KeyValueStoreDidChangeExternallyEvent(eCloudDataStoreValueChangeReason.SERVER, changedKeys.ToArray());
			}
			if (KeyValueStoreDidSynchroniseEvent != null)
			{
				KeyValueStoreDidSynchroniseEvent(true);
			}
		}

		public virtual bool GetBool(string _key)
		{
			JsonElement value;
			return values.TryGetValue(_key, out value) && value.GetBoolean();
		}

		public virtual long GetLong(string _key)
		{
			JsonElement value;
			return values.TryGetValue(_key, out value) ? System.Convert.ToInt64(ToObject(value)) : 0L;
		}

		public virtual double GetDouble(string _key)
		{
			JsonElement value;
			return values.TryGetValue(_key, out value) ? value.GetDouble() : 0.0;
		}

		public virtual string GetString(string _key)
		{
			JsonElement value;
			return values.TryGetValue(_key, out value) ? value.GetString() : null;
		}

		public virtual IList GetList(string _key)
		{
			JsonElement value;
			if (!values.TryGetValue(_key, out value))
			{
				return null;
			}
			return value.EnumerateArray().Select(ToObject).ToList();
		}

		public virtual void SetBool(string _key, bool _value)
		{
			Set(_key, _value);
		}

		public virtual void SetLong(string _key, long _value)
		{
			Set(_key, _value);
		}

		public virtual void SetDouble(string _key, double _value)
		{
			Set(_key, _value);
		}

		public virtual void SetString(string _key, string _value)
		{
			Set(_key, _value);
		}

		public virtual void SetList(string _key, IList _value)
		{
			Set(_key, _value);
		}

		public virtual void RemoveKey(string _key)
		{
			values.Remove(_key);
			localChanges.Add(_key);
			SaveDeviceCopy();
		}

		private void Set(string key, object value)
		{
			values[key] = JsonSerializer.SerializeToElement<object>(value);
			localChanges.Add(key);
			SaveDeviceCopy();
		}

		// A stored number comes back as a long when whole, else as a double.
		private static object ToObject(JsonElement value)
		{
			switch (value.ValueKind)
			{
				case JsonValueKind.Number:
					long whole;
					return value.TryGetInt64(out whole) ? (object)whole : value.GetDouble();
				case JsonValueKind.String:
					return value.GetString();
				default:
					return value.GetBoolean();
			}
		}
	}
}
