// Stand-in for NGUI's UIPopupList: a drop-down list holding its items and the chosen one.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string value;
}
