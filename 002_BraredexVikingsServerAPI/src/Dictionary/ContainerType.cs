/*
 * Names the container kinds, simple or auto-opening, with 0 as undefined.
 */
namespace Braredex.Vikings.Server.API.Dictionary {
    public enum ContainerType {
        Undefined = 0,
        Simple = 1,
        AutoOpen = 2
    }
}
