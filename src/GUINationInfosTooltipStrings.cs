/*
 * Keeps a reference to a tooltip component for the command icon; Start is empty, so nothing here
 * writes to or reads from that reference.
 */
using UnityEngine;

public class GUINationInfosTooltipStrings : MonoBehaviour
{

    public TallenorGUITooltip commandIcon;

    //--------------------------------------------------//
    // MONOBEHAVIOUR METHODS                            //
    //--------------------------------------------------// 
	private void Start()
    {
    }
    //--------------------------------------------------//
    // END OF MONOBEHAVIOUR METHODS                     //
    //--------------------------------------------------//
}
