// Stand-in for the game engine's Component, Behaviour and Coroutine.
namespace UnityEngine
{
    public class Component : Object
    {
    }

    public class Behaviour : Component
    {
    }

    public sealed class Coroutine
    {
    }
}
