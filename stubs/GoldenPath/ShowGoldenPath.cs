// Stand-in of the route-line component of the navigation package: it only draws the route, so it is empty.
using UnityEngine;

public class ShowGoldenPath : MonoBehaviour { }
