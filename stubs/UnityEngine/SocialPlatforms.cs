// The namespace that a script's using line names; nothing in it is called.
namespace UnityEngine.SocialPlatforms { internal static class Namespace { } }
