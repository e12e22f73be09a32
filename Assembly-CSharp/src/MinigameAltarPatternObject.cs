/*
 * Tags an altar piece with the slot it must reach to solve the puzzle.
 */
using UnityEngine;

public class MinigameAltarPatternObject : MonoBehaviour {
	public PatternPosition ObjectPosition = PatternPosition.Undefined;
}
