/*
 * Debug MonoBehaviour that walks the Target object's reference graph by reflection when its button
 * is pressed, listing non-empty delegate fields with their subscribers. A reference-identity set
 * shared by the static methods ensures each object is visited once; Dump clears it before and
 * after the walk. The text is shown in a scroll view, and each object's delegate section is also
 * logged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

public class DumpDelegates : MonoBehaviour
{
	public MonoBehaviour Target;

	protected string _result = string.Empty;
	protected Vector2 _scrollPos = Vector2.zero;

	public void OnGUI()
	{
		if (Target == null)
		{
			return;
		}

		if (GUILayout.Button("Dump"))
		{
			_result = Dump(Target);
			_scrollPos = Vector2.zero;
		}

		_scrollPos = GUILayout.BeginScrollView(_scrollPos);
		GUILayout.Label(_result);
		GUILayout.EndScrollView();
	}

	/// <summary>
	/// Static and shared by every call. Comparing by reference keeps objects with an overridden
	/// Equals apart.
	/// </summary>
	static HashSet<object> processed = new HashSet<object>(new ReferenceComparer());

	private sealed class ReferenceComparer : IEqualityComparer<object>
	{
		public new bool Equals(object x, object y)
		{
			return ReferenceEquals(x, y);
		}

		public int GetHashCode(object obj)
		{
			return RuntimeHelpers.GetHashCode(obj);
		}
	}

	public static string Dump(object Target)
	{
		processed.Clear();

		string result = DumpInternal(Target);

		processed.Clear();

		return result;
	}

	static string DumpInternal(object Target)
	{
		processed.Add(Target);

		string result = string.Empty;

		System.Type type = Target.GetType();

		string internals = string.Empty;

		HashSet<FieldInfo> fields = new HashSet<FieldInfo>();

		System.Type currentType = type;
		System.Type last = typeof(object);
		var stringType = typeof(string);

		// Collects the fields declared on the type and on each base class, up to but not including
		// object.
		while (!currentType.Equals(last) && currentType != null)
		{
			foreach (FieldInfo fieldInfo in currentType.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// Keeps only reference-type fields, and of arrays only those whose element type is
				// a reference type other than string.
				if (fieldInfo.FieldType.IsPrimitive) continue;
				if (fieldInfo.FieldType.IsValueType) continue;
				if (fieldInfo.FieldType.Equals(stringType)) continue;

				if (fieldInfo.FieldType.IsArray)
				{
					var elementType = fieldInfo.FieldType.GetElementType();

					if (elementType.IsPrimitive) continue;
					if (elementType.IsValueType) continue;
					if (elementType.Equals(stringType)) continue;
				}

				fields.Add(fieldInfo);
			}

			currentType = currentType.BaseType;
		}

		foreach (FieldInfo fieldInfo in fields)
		{
			object FieldValue = fieldInfo.GetValue(Target);

			// Values already visited are skipped, null included after its first time, which stops
			// cycles.
			if (processed.Contains(FieldValue))
			{
				continue;
			}

			processed.Add(FieldValue);

			if (FieldValue is System.Delegate)
			{
				var invocationList = (FieldValue as System.Delegate).GetInvocationList();

				if (invocationList.Length == 0)
				{
					continue;
				}

				// The header uses the runtime type of the object being walked, not the field's
				// declaring type, followed by the subscriber count.
				result += type.FullName + "::" + fieldInfo.Name + " (" + invocationList.Length + "):" + System.Environment.NewLine;

				foreach (var dlgRoot in invocationList)
				{
					if (dlgRoot == null)
					{
						Debug.LogWarning("Something stange:" + fieldInfo.DeclaringType.FullName + "::" + fieldInfo.Name);
						continue;
					}
					// Each subscriber is named by its target's runtime type, or by the method's
					// declaring type when the target is null.
					result += "\t+" + (dlgRoot.Target == null ? dlgRoot.Method.DeclaringType.FullName : dlgRoot.Target.GetType().FullName) + "::" + (dlgRoot.Method == null ? "null" : dlgRoot.Method.Name) + System.Environment.NewLine;
				}

				continue;
			}

			if (FieldValue != null)
			{
				// Recurses into non-delegate references; their text goes after this object's
				// delegate lines.
				internals += DumpInternal(FieldValue);
			}
		}

		if (!string.IsNullOrEmpty(result))
		{
			Debug.Log(result);
		}

		result += internals;

		return result;
	}
}
