/*
 * Draws a rating as a row of sprites. The component's own UISprite is the template that Awake
 * keeps. setRate copies the template's look into total child sprites, colours the first rate of
 * them with a tier colour and the rest with translucent black, then hides the template and spaces
 * the children on the UIGrid. colorForRate picks the tier from the rate's share of the total,
 * counted in thirds.
 */
using UnityEngine;


[RequireComponent ( typeof( UIGrid ) )]
[RequireComponent ( typeof( UISprite ) )]
public class TallenorRate : MonoBehaviour {
	
	// sprite used as "base"
	#region sprite "base" used to create the rate grid
	protected UISprite modelSprite = null;
	#endregion
	
	//colors
	#region tiers colors
	public Color firstTierColor = Color.white;
	public Color secondTierColor = Color.white;
	public Color thirdTierColor = Color.white;
	#endregion
	
	protected Color disabledColor = new Color ( 0.0f, 0.0f, 0.0f, 0.5f );
	
	// Awake
	#region Awake
	void Awake () {
		// retreive sprite
		modelSprite = GetComponent<UISprite>();
		if( modelSprite == null) {
			Debugger.LogWarning("UISprite must be enabled !");
		}
	}
	#endregion
	

	
	// Set
	#region Set
	public void setRate( int rate, int total ) {

		// Negative inputs become zero and rate is capped at total, so setRate(7, 5) draws five
		// filled sprites and setRate(3, 0) draws none.
		rate = Mathf.Max( 0, rate );
		total = Mathf.Max( 0, total );
		
		rate = Mathf.Min( rate, total );
		
		GameObject entry = null;
		UISprite entrySprite = null;
		for( int i = 1; i <= total; i++ ) {
			// Children are named by position and total, e.g. "Rate_2On5".
			entry = new GameObject( string.Format( "Rate_{0}On{1}", i, total ) );
			if(entry == null) continue;
			entry.layer = gameObject.layer;
			
			//sprite associated
			entrySprite = entry.AddComponent<UISprite>();
			
			//parse rate
			entrySprite = configure( entrySprite, i <= rate ? colorForRate( rate, total ) : disabledColor );
			if( entrySprite == null ) continue;
			
			entry.transform.parent = this.transform;
			entry.transform.localPosition = Vector3.zero;
			entry.transform.localRotation = Quaternion.identity;
			entry.transform.localScale = Vector3.one;
		}
		
		// update grid
		int spriteWidth = 0;
		if( modelSprite != null ) {
			modelSprite.enabled = false;
			spriteWidth = modelSprite.width;
		}
		UIGrid grid = this.GetComponent<UIGrid>();
		if( grid == null ) {
			Debugger.LogWarning( "UIGrid must be enabled !" );
			return;
		}
		// Integer arithmetic: a 40 pixel template gives a 44 pixel cell, while a 5 pixel template
		// gives 5, since 50 / 100 truncates to 0.
		grid.cellWidth = spriteWidth + ( spriteWidth * 10 ) / 100;//10% between them
		grid.pivot = UIWidget.Pivot.Center;
		grid.hideInactive = true;
		grid.Reposition ();
	}
	#endregion

	// Show
	#region Show
	public void show( bool show = true ) {
		gameObject.SetActive( show );
	}
	#endregion

	
	// Configure
	#region Configure
	protected Color colorForRate( int rate, int total ) {
		// The tier size is total / 3 rounded up: with a total of 10 it is 4, so rates up to 4 get
		// the first colour, 5 to 8 the second, and 9 or 10 the third.
		int intervalSupp = Mathf.CeilToInt( total / 3.0f );
		if( intervalSupp >= rate ) return firstTierColor;
		if( (intervalSupp * 2) >= rate ) return secondTierColor;
		return thirdTierColor;
	}

	protected UISprite configure( UISprite sprite, Color color ) {
		// Returns null when there is no template, and setRate then skips parenting that entry.
		if( sprite == null || modelSprite == null ) return null;
		sprite.atlas = modelSprite.atlas;
		
		sprite.spriteName = modelSprite.spriteName;
		sprite.drawRegion = modelSprite.drawRegion;
		sprite.type = modelSprite.type;
		sprite.flip = modelSprite.flip;
		sprite.fillAmount = modelSprite.fillAmount;
		sprite.fillDirection = modelSprite.fillDirection;
		sprite.invert = modelSprite.invert;
		
		sprite.depth = modelSprite.depth;
		sprite.pivot = modelSprite.pivot;
		sprite.rawPivot = modelSprite.rawPivot;
		sprite.height = modelSprite.height;
		
		// Besides the look, hideFlags and the tag are copied from the template.
		sprite.hideFlags = modelSprite.hideFlags;
		sprite.tag = modelSprite.tag;
		sprite.width = modelSprite.width;
		
		sprite.color = color;
		
		return sprite;
	}
	
	#endregion
}
