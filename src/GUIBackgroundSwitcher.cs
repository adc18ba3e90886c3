/*
 * Picks a background texture at wake-up. With a current player it uses the texture at the index of
 * that player's nation in the nations list. Without one it picks at random, and because
 * Random.Range with int bounds excludes the upper bound, any index from 0 to Length-1 can come
 * out. Either way the widget is then made pixel-perfect.
 */
using UnityEngine;

[RequireComponent ( typeof( UITexture ) )]
public class GUIBackgroundSwitcher : MonoBehaviour {

	public Texture[] nationsBackground;

    void Awake() {
		UITexture backgroundTexture = GetComponent<UITexture>();
		if( backgroundTexture == null || nationsBackground.Length == 0 ) return;
		
		if( MonoSingleton<GameController>.Instance.players != null && MonoSingleton<GameController>.Instance.players.current != null ) {
			Nation nation = MonoSingleton<GameController>.Instance.players.current.nationId.valid() ? MonoSingleton<GameController>.Instance.players.current.nationId.toNation() : null;
			// just to check Nations is not empty
			if( MonoSingleton<GameController>.Instance.nations == null ) return;
			int nationIndex = MonoSingleton<GameController>.Instance.nations.indexForNation( nation.id );
			// An index past the array leaves the texture unchanged, e.g. nation index 4 with four
			// textures.
			if( nationsBackground == null || nationsBackground.Length <= nationIndex ) return;
			backgroundTexture.mainTexture = nationsBackground[ nationIndex ];
			backgroundTexture.MakePixelPerfect();
		} else {
			//will be a "global" background
			backgroundTexture.mainTexture = nationsBackground[ Random.Range( 0, nationsBackground.Length ) ];
			backgroundTexture.MakePixelPerfect();
		}
    }
    
}
