/*
 * Names three quest statuses, active, completed and closed, with 0 as undefined.
 */
namespace Braredex.Vikings.Server.API.Dictionary {
    public enum QuestStatus {
        Undefined = 0,
        Active = 1,
        Completed = 2,
        Closed = 3
    }
}
