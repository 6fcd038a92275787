// Stand-in for Unity's UnityEngine.SocialPlatforms namespace: SoundEffects names it and calls nothing in it.
namespace UnityEngine.SocialPlatforms
{
    // A namespace needs a type to exist in C#.
    internal static class NamespaceMarker { }
}
