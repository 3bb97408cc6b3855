using UnityEngine;

// Sits on each fielder's body (tag "Fielder_Body") in the stadium prefab.
public class Fielder : MonoBehaviour {
}
