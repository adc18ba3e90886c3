/*
 * Each time the object is enabled, switches the UILabel's bitmap font to the FontManager's locale
 * font. When no locale font exists, it restores the font first seen.
 */
using UnityEngine;

public class LocalizeLabelFont : MonoBehaviour {
	
	private UILabel label;
	private UIFont font;
	private string initialFontName;

	// Use this for initialization
	void Awake () {
		
	}
	// Use this for initialization
	void OnEnable () {
		init();
	}
	
	private void init(){
		label = this.GetComponent<UILabel>();
		if(label==null)
			return;
		font = label.bitmapFont;
		if(font==null)
			return;
		// Only the first enable records the name, so later swaps can still return to the original
		// font.
		if (initialFontName == null)
			initialFontName = font.name;
		FontManager.Instance.loadFont(font.name);
		setLocaleFont();
	}
	
	void Start(){
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void setLocaleFont(){
		UIFont localeUiFont=FontManager.Instance.getLocaleFont();
		if(localeUiFont==null){
			if(label.bitmapFont.name!=initialFontName){
				UIFont uiFont = FontManager.Instance.getLoadedFont(initialFontName);
				if(uiFont==null){
					return;
				}
				this.setFont(uiFont);
			}
		}else{
			if(localeUiFont!=font && localeUiFont!=null){
				this.setFont(localeUiFont);
			}
		}
	}
	
	public void setFont(UIFont uiFont){
		// All font slots are cleared before the new font is assigned, then anchors and text are
		// refreshed.
		label.ambigiousFont = null;
		label.trueTypeFont  = null;
		label.bitmapFont    = null;
		label.bitmapFont    = uiFont;
		label.ambigiousFont = uiFont;
		label.UpdateAnchors();
		label.UpdateNGUIText();
	}
	
}
