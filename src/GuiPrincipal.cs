/*
 * Empty component: Start and Update do nothing, so attaching it has no effect at runtime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using UnityEngine.Networking;

public class GuiPrincipal : MonoBehaviour {
    void Start() {
        
    }

    void Update() {
    }
}
