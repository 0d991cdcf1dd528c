/*
 * Reads a contact's user id, name, description, fraction and photo URL from short keys, with zero
 * or empty-string fallbacks.
 */
using SimpleJson;
namespace Data
{
	public class ContactData : BaseData, IContactData
	{
		public ContactData( JSONNode data ) : base(data)
		{ }
		public int Id { get { return GetCachedInt("uid"); } }
		public string Name { get { return GetCachedString("n"); } }
		public string Description { get { return GetCachedString("d"); } }
		public int Fraction { get { return GetCachedInt("f"); } }
		public string PhotoUrl { get { return GetCachedString("ph"); } }
	}
}
