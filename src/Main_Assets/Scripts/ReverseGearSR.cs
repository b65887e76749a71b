/*
 * Holds only a static flag, shared by all code across scenes.
 */
using UnityEngine;

public class ReverseGearSR : MonoBehaviour {

	public static bool isReverseGear;
}
