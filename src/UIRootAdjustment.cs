/*
 * Keeps the UIRoot's manual height in step with the screen's aspect ratio, measured against a
 * target resolution. Awake caches the root and the target ratio. Start applies the height once
 * and, when runOnlyOnce is set, disables the component so Update never runs. Otherwise Update
 * reapplies the height whenever the screen size changes.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class UIRootAdjustment : MonoBehaviour {
	public int targetWidth = 2048;
	public int targetHeight = 1536;
	public bool runOnlyOnce = true;

	private int pLastWidth;
	private int pLastHeight;

	private float pTargetRatio;
	private UIRoot pRoot;

	public UIRootAdjustment(){
	}

	void Awake() {
		pRoot = GetComponent<UIRoot>();
		// Computed once in Awake, so later changes to targetWidth or targetHeight are not picked
		// up.
		pTargetRatio = (float) targetHeight / (float) targetWidth;
	}

	private void Start () {
		adjustRootHeight();

		if(runOnlyOnce){
			enabled = false;
		}
	}
	
	private void Update () {
		adjustRootHeight();
	}

	private void adjustRootHeight(){
		// The cached size starts at 0 by 0, so the first call always applies a height.
		if(pLastWidth != Screen.width || pLastHeight != Screen.height){
			float currentRatio = (float) Screen.height / (float) Screen.width;
			// A 1920x1080 screen gives 0.5625 < 0.75, so manualHeight = round(2048 * 0.5625) =
			// 1152; taller screens use targetHeight.
			if(pTargetRatio > currentRatio){
				pRoot.manualHeight = Mathf.RoundToInt(targetWidth * currentRatio );
				pRoot.UpdateScale(true);
			} else {
				pRoot.manualHeight = targetHeight;
				pRoot.UpdateScale(true);
			}

			// The current size is recorded so the next Update skips work until the screen changes.
			pLastWidth  = Screen.width;
			pLastHeight = Screen.height; 
		}
	}
}
