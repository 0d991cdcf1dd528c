using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// A material chosen for a craft slot: which material (Type, the material id), of which class, and
/// how many of that class the slot takes.
/// </summary>
public class CraftSelectedMaterial : ICraftSelected
{
	public CraftSelectedMaterial(int materialId, MaterialClassType classType, int count)
	{
		Type = materialId;
		ClassType = classType;
		Count = count;
	}

	public int Type { get; private set; }

	public int MaterialId { get { return Type; } }

	public MaterialClassType ClassType { get; set; }

	public int Count { get; private set; }

	public string IconUrl
	{
		get
		{
			DictionaryInfo.Material material;
			return CoreBase.Game.Dictionary.Materials.TryGetValue(Type, out material) ? material.Icon : string.Empty;
		}
	}

	public bool Enabled { get { return Count > 0 && ClassType != MaterialClassType.Undefined; } }

	/// <summary>
	/// True while the player holds some of the material, of any class.
	/// </summary>
	public bool Exists
	{
		get
		{
			Data.MaterialData data;
			return CoreBase.Game.User.Materials.TryGetValue(Type, out data) && data.Classes.Count > 0;
		}
	}
}
