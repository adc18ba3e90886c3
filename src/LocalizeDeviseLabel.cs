/*
 * Requires a UILabel and stores a chosen number type; Start does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LocalizeDeviseLabel : MonoBehaviour {
	
	public enum NumberType{Int, UInt, Long};
	public NumberType numberType;
	
	// Use this for initialization
	void Start () {
	}
}
