/*
 * A MonoBehaviour that declares only an empty constructor.
 */
using UnityEngine;
using SimpleJSON;

public class UIControllerfb : MonoBehaviour {

	public UIControllerfb () {
	}
}
