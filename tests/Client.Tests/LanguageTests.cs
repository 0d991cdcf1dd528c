/*
 * Loads the English language file into Language, then uses reflection to check that every text
 * property of each group field is filled, down to every item of an array-valued text.
 */
using System.IO;
using System.Reflection;
using SimpleJson;
using Xunit;

public class LanguageTests
{
	[Fact]
	public void ShippedLanguageFileHoldsEveryTextTheGroupsRead ()
	{
		string dir = Directory.GetCurrentDirectory ();
		// Walks up from the working directory to the folder holding Game.sln, so the test has to
		// run inside that tree.
		while (!File.Exists (Path.Combine (dir, "Game.sln")))
			dir = Path.GetDirectoryName (dir);
		Language.initialize (File.ReadAllText (Path.Combine (dir, "003_Veltelix/StreamingAssets/Languages/en.json")));

		foreach (FieldInfo field in typeof (Language).GetFields (BindingFlags.Public | BindingFlags.Static)) {
			object group = field.GetValue (null);
			// Only non-null public static fields whose type name starts with X are checked as text
			// groups.
			if (group == null || !field.FieldType.Name.StartsWith ("X"))
				continue;
			foreach (PropertyInfo property in field.FieldType.GetProperties ()) {
				object text = property.GetValue (group);
				Assert.True (text != null, field.Name + "." + property.Name);
				if (text is JSONArray array)
					foreach (JSONNode item in array)
						Assert.True (item != null, field.Name + "." + property.Name + "[]");
			}
		}
	}
}
