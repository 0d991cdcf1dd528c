using SimpleJson;

namespace Data
{
    /// <summary>
    /// Player-side state of one quest. Each property maps to one JSON key and is read on access.
    /// The constructor parses nothing itself.
    /// </summary>
    public class QuestData : BaseData
    {
        public QuestData(JSONNode data) : base(data) { }

        /// <summary>
        /// Key 'qkk'
        /// Quest key.
        /// </summary>
        public int Key { get { return GetCachedInt("qkk"); } }

        /// <summary>
        /// Key 'qid'
        /// Id по ней обращаемся к контроллерам, чтобы прирастить значений.
        /// </summary>
        public int Id { get { return GetCachedInt("qid"); } }

        /// <summary>
        /// Key 'v'
        /// Value Текущее значение квеста.            
        /// Максимальное значение берётся из словаря.
        /// </summary>
        public int Value { get { return GetCachedInt("v"); } }

        /// <summary>
        /// Key 'd'
        /// Data Дополнительная информация 
        /// (в словаре хранится, в том числе, необходимое дополнительное значение).
        /// </summary>
        public int Data { get { return GetCachedInt("d"); } }

        /// <summary>
        /// Key 's'
        /// Status Статус квеста (используется для серверных проверок)
        /// </summary>
        public int Status { get { return GetCachedInt("s"); } }
    }
}
