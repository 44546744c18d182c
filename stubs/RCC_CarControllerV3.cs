// Stands in for the third-party car controller asset on the taxi, which can't be had here. It
// keeps the one field the game sets; no car is driven.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour {

	public bool repairNow;
}
