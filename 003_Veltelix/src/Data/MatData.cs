/*
 * Reads a material id from the "et" field of the first element of the JSON it is given.
 */
namespace Data
{
    using SimpleJson;

    public class MatData : BaseData
    {
        public int MatId { get; private set; }

        public MatData(JSONNode data) : base(data)
        {
            this.MatId = data[0]["et"].AsInt;
        }
    }
}
