/*
 * Builder settings read from JSON: an id and three flags, where Sale comes from "enabled" and
 * EventEnabled from the "evenEnabled" key.
 */
using SimpleJson;

namespace DictionaryInfo {
    public class Builder {
        public Builder(JSONNode data) {
            Id = data["id"].AsInt;
            Sale = data["enabled"].AsBool;
            EventEnabled = data["evenEnabled"].AsBool;
            MoneyEnabled = data["moneyEnabled"].AsBool;
        }

        public int Id { get; private set; }
        public bool Sale { get; private set; }
        public bool EventEnabled { get; private set; }
        public bool MoneyEnabled { get; private set; }
    }
}
