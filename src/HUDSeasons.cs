/*
 * Shows the current season by copying one of four template sprites onto each target sprite. Start
 * disables the templates so only the targets are drawn; setSeason copies the matching template's
 * atlas, sprite name and size to every target.
 */
using UnityEngine;

public class HUDSeasons : MonoBehaviour {

	public UISprite[] targets;

	public UISprite spring;
	public UISprite summer;
	public UISprite autumn;
	public UISprite winter;

	void Start()
	{
		if(this.spring != null) this.spring.enabled = false;
		if(this.summer != null) this.summer.enabled = false;
		if(this.autumn != null) this.autumn.enabled = false;
		if(this.winter != null) this.winter.enabled = false;
	}

	public void setSeason(SeasonType season) 
	{
		// A null targets array makes the call a no-op.
		if(this.targets == null) return;
		int count = this.targets.Length;
		UISprite seasonSprite= null;
		
		if(this.spring != null && season == SeasonType.Spring) seasonSprite= this.spring;
		if(this.summer != null && season == SeasonType.Summer) seasonSprite= this.summer;
		if(this.autumn != null && season == SeasonType.Autumn) seasonSprite= this.autumn;
		if(this.winter != null && season == SeasonType.Winter) seasonSprite= this.winter;

		for(int index = 0; index < count; index++)
		{
			UISprite target = this.targets[index];
			target.enabled = true;
			target.atlas = seasonSprite.atlas;
			target.spriteName = seasonSprite.spriteName;
			target.SetDimensions(seasonSprite.width, seasonSprite.height);
		}
	}
}
