// Stand-in of the Unity engine and Standard Assets: namespaces that the scripts import and don't use.
namespace UnityEngine.Networking { }
namespace UnityEngine.Advertisements { }
namespace UnityStandardAssets.CrossPlatformInput { }
