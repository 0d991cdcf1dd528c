/*
 * Dictionary quest entry that carries an integer Id with a private setter.
 */
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// Квест/цель/обжидаемое действие.
    /// </summary>
    public class Quest
    {
        public Quest(JSONNode data)
        {

        }

        public int Id { get; private set; }
    }
}
