/*
 * Subclass of UITooltip that adds no members of its own.
 */
using UnityEngine;

public class TallenorGameTooltip : UITooltip {
}
