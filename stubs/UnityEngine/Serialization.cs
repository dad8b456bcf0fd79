// Stand-in for Unity's serialization (Unity engine API internals): JSON prefab loading, Instantiate's copy with references remapped, and Inspector-style field setting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Serialization
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly Assembly s_Engine = typeof(Object).Assembly;

		// ---- prefabs ----

		// {"name", "active", "components": [{"type", "fields": {}}], "children": []};
		// the result is an asset: not in the scene until instantiated.
		internal static GameObject LoadPrefab(string json, string path)
		{
			// Unity keeps prefabs as serialized assets in its own format. Here they are read from
			// this JSON layout instead, with comments and trailing commas allowed.
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(json, options))
			{
				List<(Component, JsonElement)> fields = new List<(Component, JsonElement)>();
				GameObject root = BuildObject(doc.RootElement, null, fields, path);
				// Fields are set once the whole hierarchy exists, so references can point anywhere in it.
				foreach ((Component component, JsonElement values) in fields)
					SetFields(component, values, root, path);
				return root;
			}
		}

		private static GameObject BuildObject(JsonElement e, Transform parent, List<(Component, JsonElement)> fields, string path)
		{
			JsonElement v;
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", true);
			if (e.TryGetProperty("active", out v))
				go.m_ActiveSelf = v.GetBoolean();
			if (parent != null)
			{
				go.m_Transform.m_Parent = parent;
				parent.m_Children.Add(go.m_Transform);
			}
			List<Type> types = new List<Type>();
			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					string typeName = c.GetProperty("type").GetString();
					Type type = FindType(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type))
						throw new InvalidDataException("Prefab " + path + ": no component type " + typeName);
					Component component = type == go.m_Transform.GetType() ? go.m_Transform : go.AddComponent(type, false);
					types.Add(type);
					JsonElement values;
					if (c.TryGetProperty("fields", out values))
						fields.Add((component, values));
				}
			}
			foreach (Type type in types)
				go.AddRequiredComponents(type);
			if (e.TryGetProperty("children", out v))
			{
				foreach (JsonElement child in v.EnumerateArray())
					BuildObject(child, go.m_Transform, fields, path);
			}
			return go;
		}

		private static void SetFields(object target, JsonElement values, GameObject root, string path)
		{
			foreach (JsonProperty p in values.EnumerateObject())
			{
				FieldInfo field = FindField(target.GetType(), p.Name);
				if (field != null)
				{
					field.SetValue(target, FromJson(p.Value, field.FieldType, root, path));
					continue;
				}
				// Unity's serializer fills fields only. Here, a name with no matching field may
				// also set a writable property, even one with a private setter.
				PropertyInfo property = FindProperty(target.GetType(), p.Name);
				if (property == null)
					throw new InvalidDataException("Prefab " + path + ": " + target.GetType().FullName + " has no field " + p.Name);
				property.SetValue(target, FromJson(p.Value, property.PropertyType, root, path));
			}
		}

		private static object FromJson(JsonElement e, Type t, GameObject root, string path)
		{
			if (e.ValueKind == JsonValueKind.Null)
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string))
				return e.GetString();
			if (t.IsEnum)
				return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
			if (t == typeof(bool))
				return e.GetBoolean();
			if (t.IsPrimitive)
				return Convert.ChangeType(e.GetDecimal(), t, CultureInfo.InvariantCulture);
			if (t.IsArray || IsList(t))
			{
				Type elementType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				List<object> items = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
					items.Add(FromJson(item, elementType, root, path));
				return MakeCollection(t, elementType, items);
			}
			if (typeof(Object).IsAssignableFrom(t))
				return ObjectFromJson(e, t, root, path);
			// A struct or [Serializable] class: an object of its fields.
			object value = Activator.CreateInstance(t, true);
			SetFields(value, e, root, path);
			return value;
		}

		// {"ref": "Child/Path", "type": "..."} inside the prefab ("" = root), {"prefab": "Resources/Path"}
		// for another prefab asset, else a ScriptableObject: {"type": "...", "fields": {...}} or its fields.
		private static object ObjectFromJson(JsonElement e, Type t, GameObject root, string path)
		{
			JsonElement v;
			if (e.TryGetProperty("prefab", out v))
			{
				Object asset = Resources.Load(v.GetString());
				if (asset == null || !t.IsInstanceOfType(asset))
					throw new InvalidDataException("Prefab " + path + ": no prefab \"" + v.GetString() + "\" for a " + t.FullName);
				return asset;
			}
			if (e.TryGetProperty("ref", out v))
			{
				string refPath = v.GetString();
				Transform target = refPath == "" ? root.m_Transform : root.m_Transform.Find(refPath);
				Type wanted = e.TryGetProperty("type", out v) ? FindType(v.GetString()) : t;
				Object found = target == null || wanted == null ? null : wanted == typeof(GameObject) ? target.m_GameObject : (Object)target.m_GameObject.GetComponent(wanted);
				if (found == null || !t.IsInstanceOfType(found))
					throw new InvalidDataException("Prefab " + path + ": no " + (wanted?.FullName ?? "?") + " at \"" + refPath + "\" for a " + t.FullName);
				return found;
			}
			Type type = t;
			JsonElement values = e;
			if (e.TryGetProperty("type", out v) && v.ValueKind == JsonValueKind.String)
			{
				type = FindType(v.GetString());
				if (!e.TryGetProperty("fields", out values))
					values = default(JsonElement);
			}
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || !t.IsAssignableFrom(type))
				throw new InvalidDataException("Prefab " + path + ": cannot make a " + t.FullName + " from " + e.GetRawText());
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			if (values.ValueKind == JsonValueKind.Object)
				SetFields(so, values, root, path);
			EngineHost.Send(so, "Awake");
			EngineHost.Send(so, "OnEnable");
			return so;
		}

		// A full type name (nested types with '+') from any loaded assembly.
		private static Type FindType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(name);
				if (type != null)
					return type;
			}
			return null;
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			// The game instantiates GameObjects only.
			GameObject source = (GameObject)original;
			GameObject clone = CloneObject(source, map);
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component c)
					CopyFields(c, pair.Value, typeof(Component), map);
			}
			clone.name = source.name + "(Clone)";
			if (parent != null)
			{
				clone.m_Transform.m_Parent = parent;
				parent.m_Children.Add(clone.m_Transform);
			}
			if (placed)
			{
				clone.m_Transform.position = position;
				clone.m_Transform.rotation = rotation;
			}
			if (parent == null || !parent.m_GameObject.m_IsAsset)
			{
				// Into the scene: Awake and OnEnable once everything is copied and placed.
				foreach (GameObject go in clone.Hierarchy())
				{
					go.m_IsAsset = false;
					EngineHost.s_Objects.Add(go);
					foreach (Component c in go.m_Components)
					{
						if (c is MonoBehaviour mb)
							EngineHost.s_Behaviours.Add(mb);
					}
				}
				EngineHost.RefreshHierarchy(clone);
			}
			return clone;
		}

		// Same objects and components, unset fields; the map pairs each original with its copy.
		private static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, true);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			foreach (Component c in source.m_Components)
			{
				if (!c.m_Destroyed)
					map[c] = c is Transform && c.GetType() == typeof(Transform) ? go.m_Transform : go.AddComponent(c.GetType(), false);
			}
			foreach (Transform child in source.m_Transform.m_Children)
			{
				if (child.m_Destroyed)
					continue;
				GameObject copy = CloneObject(child.m_GameObject, map);
				copy.m_Transform.m_Parent = go.m_Transform;
				go.m_Transform.m_Children.Add(copy.m_Transform);
			}
			return go;
		}

		// Copies what Unity serializes: for the engine's own classes every field not marked
		// [NonSerialized]; for game classes public or [SerializeField] fields of serializable types.
		private static void CopyFields(object source, object target, Type stopAt, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null && t != stopAt; t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(Members))
				{
					if (IsCopied(field))
						field.SetValue(target, CopyValue(field.GetValue(source), map));
				}
			}
		}

		private static bool IsCopied(FieldInfo f)
		{
			if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			if (f.DeclaringType.Assembly == s_Engine)
				return true;
			if (f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
				return false;
			Type t = f.FieldType;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableLeaf(t.GetElementType());
			if (IsList(t))
				return IsSerializableLeaf(t.GetGenericArguments()[0]);
			return IsSerializableLeaf(t);
		}

		private static bool IsSerializableLeaf(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Assembly == s_Engine) || IsSerializableClass(t);
		}

		private static bool IsSerializableClass(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsAbstract
				&& t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		// Objects copied with the hierarchy are replaced by their copies; arrays, lists and
		// [Serializable] classes are copied deeply; other references are shared.
		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			// A null [Serializable] class field stays null in the copy, whereas Unity's serializer
			// gives such a field a new instance.
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			if (value is Object o)
				return map.TryGetValue(o, out object copy) ? copy : o;
			Type t = value.GetType();
			if (value is Array array)
			{
				Array result = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					result.SetValue(CopyValue(array.GetValue(i), map), i);
				return result;
			}
			if (IsList(t))
			{
				IList result = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					result.Add(CopyValue(item, map));
				return result;
			}
			if (IsSerializableClass(t))
			{
				object result = Activator.CreateInstance(t, true);
				CopyFields(value, result, typeof(object), map);
				return result;
			}
			return value;
		}

		// ---- Inspector-style setting ----

		internal static void SetMember(object target, string name, object value)
		{
			// Unlike the Inspector, which shows only serialized fields, this finds any instance
			// field by name, private, readonly and [NonSerialized] ones included.
			FieldInfo field = FindField(target.GetType(), name);
			if (field == null)
				throw new MissingFieldException(target.GetType().FullName, name);
			field.SetValue(target, ConvertTo(value, field.FieldType));
		}

		// Names or numbers to enums, and sequences to arrays or lists.
		private static object ConvertTo(object value, Type t)
		{
			if (value == null || t.IsInstanceOfType(value))
				return value;
			if (t.IsEnum)
				return value is string s ? Enum.Parse(t, s) : Enum.ToObject(t, value);
			if ((t.IsArray || IsList(t)) && value is IEnumerable sequence)
			{
				Type elementType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				List<object> items = new List<object>();
				foreach (object item in sequence)
					items.Add(ConvertTo(item, elementType));
				return MakeCollection(t, elementType, items);
			}
			return value;
		}

		// ---- helpers ----

		private static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		private static object MakeCollection(Type t, Type elementType, List<object> items)
		{
			if (t.IsArray)
			{
				Array array = Array.CreateInstance(elementType, items.Count);
				for (int i = 0; i < items.Count; i++)
					array.SetValue(items[i], i);
				return array;
			}
			IList list = (IList)Activator.CreateInstance(t);
			foreach (object item in items)
				list.Add(item);
			return list;
		}

		private static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Members);
				if (f != null && !f.IsLiteral)
					return f;
			}
			return null;
		}

		private static PropertyInfo FindProperty(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, Members);
				if (p != null && p.CanWrite)
					return p;
			}
			return null;
		}
	}
}
