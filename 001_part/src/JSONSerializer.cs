/*
 * Converts objects to and from SimpleJson node trees by reflection. SerializeToNode recurses
 * through one-dimensional arrays, List<>, Dictionary<,> with string, int or enum keys, string,
 * int, float, bool and enums, and the public instance fields of any other type; a null result
 * marks a value that has no JSON form, and callers skip it. DeserializeFromJsonNode walks a target
 * type the same way, creating instances with Activator and falling back to GetDefault when the
 * node has the wrong shape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

using SimpleJson;

public static class JSONSerializer
{
	public static JSONNode SerializeToNode(this object obj)
	{
		if (obj == null)
		{
			return null;
		}
		Type type = obj.GetType();
		if (type.IsArray)
		{
			if (type.GetArrayRank() != 1) { return null; }	// only single rank arrays are supported

			JSONArray array = new JSONArray();
			foreach (object item in (obj as IEnumerable))
			{
				// As an extension method this also runs on null items and returns null, so null or
				// unsupported elements are dropped and the array shrinks: an object[] {1, null, 2}
				// becomes [1,2].
				JSONNode node = item.SerializeToNode();
				if (node == null)
				{
					continue;
				}
				array.Add(node);
			}
			return array;
		}
		else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			JSONArray array = new JSONArray();
			foreach (object item in (obj as IList))
			{
				JSONNode node = item.SerializeToNode();
				if (node == null)
				{
					continue;
				}
				array.Add(node);
			}
			return array;
		}
		else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
		{
			Type keyType = type.GetGenericArguments()[0];
			bool supportedKeyType =
				keyType == typeof(string) ||
				keyType == typeof(int) ||
				keyType.IsEnum;
			if (supportedKeyType)
			{
				IDictionary dict = obj as IDictionary;
				var classNode = new JSONClass();
				var keys = dict.Keys;
				foreach (object key in keys)
				{
					JSONNode valNode = dict[key].SerializeToNode();
					if (valNode == null)
					{
						continue;
					}

					if (keyType == typeof(string))
					{
						classNode.Add((string)key, valNode);
					}

					if (keyType == typeof(int) || keyType.IsEnum)
					{
						// Int and enum keys become decimal strings, e.g. key 5 becomes "5",
						// because JSON object keys are strings; deserialization parses them back
						// with int.Parse.
						classNode.Add(((int)key).ToString(), valNode);
					}
				}

				return classNode;
			}
			else
			{
				Debug.Log("unsupported dictionary key type" + keyType.FullName);
				return null;
			}
		}
		else if (type.IsPrimitive || type.Equals(typeof(string)) || type.IsEnum)
		{

			// Enums are written as their integer value, not their name.
			if (type.IsEnum) { return new JSONData((int)obj); }
			if (type.Equals(typeof(string))) { return new JSONData((string)obj); }
			if (type.Equals(typeof(int))) { return new JSONData((int)obj); }
			if (type.Equals(typeof(float))) { return new JSONData((float)obj); }
			if (type.Equals(typeof(bool))) { return new JSONData((bool)obj); }

			Debug.LogWarning("cannot serialize type " + type.FullName);
			Debug.LogWarning("supported serialization types are string, int, float, bool");
			return null;
		}
		else
		{
			var classNode = new JSONClass();
			if (obj != null)
			{
				// Only public instance fields are written; properties and non-public fields are
				// left out, and fields whose value yields null are omitted.
				FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
				foreach (FieldInfo field in fields)
				{
					JSONNode node = field.GetValue(obj).SerializeToNode();
					if (node == null)
					{
						continue;
					}

					classNode.Add(field.Name, node);
				}
			}

			return classNode;
		}
	}

	public static string SerializeToJsonString(this object obj)
	{
		// Returns null when the root itself has no JSON form, e.g. a two-dimensional array.
		JSONNode node = obj.SerializeToNode();
		if (node == null)
		{
			return null;
		}

		return node.ToString();
	}

	public static T DeserializeFromJsonNode<T>(JSONNode node) where T : new()
	{
		Type type = typeof(T);
		return (T)DeserializeFromJsonNode(type, node);
	}

	private static object DeserializeFromJsonNode(Type type, JSONNode node)
	{
		if (type.IsPrimitive || type.Equals(typeof(string)) || type.IsEnum)
		{
			// Enum.ToObject turns the stored integer back into a value of the enum type.
			if (type.IsEnum) { return Enum.ToObject(type, node.AsInt); }
			if (type.Equals(typeof(int))) { return node.AsInt; }
			if (type.Equals(typeof(string))) { return node.Value; }
			if (type.Equals(typeof(float))) { return node.AsFloat; }
			if (type.Equals(typeof(bool))) { return node.AsBool; }

			Debug.LogWarning("cannot serialize type " + type.FullName);
			Debug.LogWarning("supported serialization types are string, int, float, bool");
			return GetDefault(type);
		}
		else if (type.IsArray)
		{
			if (type.GetArrayRank() != 1) { return GetDefault(type); }	// only single rank arrays are supported

			JSONArray jsonArray = node.AsArray;
			// A non-array node gives GetDefault of the array type, which is null, rather than an
			// empty array.
			if (jsonArray == null)
			{
				return GetDefault(type);
			}

			Type elementType = type.GetElementType();
			int arrayLen = jsonArray.Count;
			Array array = Array.CreateInstance(elementType, arrayLen);
			for (int i = 0; i < arrayLen; i++)
			{
				array.SetValue(DeserializeFromJsonNode(elementType, jsonArray[i]), i);
			}

			return array;
		}
		else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
		{
			Type keyType = type.GetGenericArguments()[0];
			Type valType = type.GetGenericArguments()[1];
			bool supportedKeyType =
				keyType == typeof(string) ||
				keyType == typeof(int) ||
				keyType.IsEnum;
			if (supportedKeyType)
			{
				JSONClass jsonClass = node.AsObject;
				if (jsonClass == null)
				{
					return GetDefault(type);
				}

				// Entries go through the non-generic IDictionary because the key and value types
				// are known only at run time.
				object dict = Activator.CreateInstance(type);
				IDictionary dictInterface = dict as IDictionary;

				foreach (KeyValuePair<string, JSONNode> jsonClassPair in jsonClass)
				{
					if (keyType == typeof(string))
					{
						dictInterface.Add(jsonClassPair.Key, DeserializeFromJsonNode(valType, jsonClassPair.Value));
					}

					if (keyType == typeof(int))
					{
						// Object keys that are not decimal integers make int.Parse throw.
						dictInterface.Add(int.Parse(jsonClassPair.Key), DeserializeFromJsonNode(valType, jsonClassPair.Value));
					}

					if (keyType.IsEnum)
					{
						dictInterface.Add(Enum.ToObject(keyType, int.Parse(jsonClassPair.Key)), DeserializeFromJsonNode(valType, jsonClassPair.Value));
					}
				}

				return dict;
			}
			else
			{
				Debug.Log("unsupported dictionary key type" + keyType.FullName);
				return GetDefault(type);
			}
		}
		else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			JSONArray jsonArray = node.AsArray;
			if (jsonArray == null)
			{
				return GetDefault(type);
			}

			Type elementType = type.GetGenericArguments()[0];
			int arrayLen = jsonArray.Count;
			object list = Activator.CreateInstance(type);
			IList listInterface = list as IList;
			for (int i = 0; i < arrayLen; i++)
			{
				listInterface.Add(DeserializeFromJsonNode(elementType, jsonArray[i]));
			}

			return list;
		}
		else
		{
			JSONClass jsonClass = node.AsObject;
			if (jsonClass == null)
			{
				return GetDefault(type);
			}

			object obj = Activator.CreateInstance(type);

			foreach (KeyValuePair<string, JSONNode> jsonClassPair in jsonClass)
			{
				// JSON keys that match no public instance field are ignored, and fields missing
				// from the JSON keep what the parameterless constructor set.
				FieldInfo field = type.GetField(jsonClassPair.Key, BindingFlags.Instance | BindingFlags.Public);
				if (field == null)
				{
					continue;
				}

				field.SetValue(obj, DeserializeFromJsonNode(field.FieldType, jsonClassPair.Value));
			}
			return obj;
		}
	}
	/// <summary>
	/// Reference types give null, primitive types give a boxed int 0, and other value types such as
	/// structs give a new zero-filled instance.
	/// </summary>
	static object GetDefault(Type type) {
		if (!type.IsValueType)
		{
			return null;
		}
		if (type.IsPrimitive)
		{
			return 0;
		}
		return Activator.CreateInstance(type);
	}

	public static T DeserializeFromJsonString<T>(string str) where T : new()
	{
		// Feeds the parsed tree to the generic overload, which casts the result to T.
		JSONNode node = JSON.Parse(str);
		return DeserializeFromJsonNode<T>(node);
	}
}
