/*
 * Detail window for a flash info or random event. setInfosEvents fills the labels and works out
 * file paths for the background and foreground images. OnEnable, which runs when show activates
 * the object, clears both textures and loads each stored path with a WWW coroutine. The paths are
 * read only on the next activation, so data should be set before show(true).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InfosEventWindow : MonoBehaviour{

	public UILabel 					description;
	public UILabel					title;
	public UITexture				backgroundMainImage;
	public UITexture				foregroundMainImage;
	public UILabel					closeLabel;

	private string					sBackgroundMainPath;
	private string					sForegroundMainPath;
	
	public void Start(){
		show(false);
	}
	
	public void setInfosEvents(TallenorFlashInfo fInfo){
		if(fInfo==null){
			show(false);
			return;
		}
		// Paths are reset first so an info without images does not reuse the previous info's
		// pictures.
		sBackgroundMainPath = string.Empty;
		sForegroundMainPath = string.Empty;
		if(title!=null){
			title.text = fInfo.title;
		}
		
		if(description!=null){
			description.text = fInfo.description;
		}
		
		if(closeLabel!=null){
			closeLabel.text = string.Format("{0}", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GUIInfoBox_ClicToClose, null));
		}

		if(backgroundMainImage!=null && !string.IsNullOrEmpty(fInfo.background)){
			// The folder depends on the info type: flash infos use gameFlashInfosDir, and other
			// types use gameRandomEventsDir.
			sBackgroundMainPath = SystemUtil.ressourceFilePath(SystemUtil.combinePath(PreferencesManager.pathToGameGraphicsData, TallenorFlashInfoManager.isFlashInfo(fInfo.type)? PreferencesManager.gameFlashInfosDir : PreferencesManager.gameRandomEventsDir, fInfo.backgroundFilename(), string.Empty));
		}

		if(foregroundMainImage!=null && !string.IsNullOrEmpty(fInfo.foreground)){
			// Unlike the background, which uses backgroundFilename(), the foreground path uses the
			// foreground value directly.
			sForegroundMainPath = SystemUtil.ressourceFilePath(SystemUtil.combinePath(PreferencesManager.pathToGameGraphicsData, TallenorFlashInfoManager.isFlashInfo(fInfo.type)? PreferencesManager.gameFlashInfosDir : PreferencesManager.gameRandomEventsDir, fInfo.foreground, string.Empty));
		}
	}
	
	public void show(bool show=true){
		if(gameObject.activeSelf!=show){
			gameObject.SetActive(show);
		}
	}
	
	
	public void close(){
		MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.GUI_DefaultCloseClic);
		show(false);
	}
	
	void OnEnable(){
		backgroundMainImage.mainTexture = null;
		foregroundMainImage.mainTexture = null;
		
		if(!string.IsNullOrEmpty(sBackgroundMainPath)){
			StartCoroutine(loadGraphic(sBackgroundMainPath, backgroundMainImage));
		}
		
		if(!string.IsNullOrEmpty(sForegroundMainPath)){
			StartCoroutine(loadGraphic(sForegroundMainPath, foregroundMainImage));
		}
	}
	
	private IEnumerator loadGraphic(string path, UITexture destTexture){
		if(destTexture==null)yield break;
		
		WWW loader = new WWW("file://" + path);
		
		// The wait gives up after 10 seconds of accumulated frame time. An unfinished or failed
		// load is logged and leaves the texture cleared.
		float elapsedTime = 0.0f;
		while(!loader.isDone){
			elapsedTime += Time.deltaTime;
			if(elapsedTime >= 10.0f) {
				break;
			}
			yield return null;
		}
		
		if(!loader.isDone || !string.IsNullOrEmpty(loader.error)) {
			Debugger.LogError("Loading failed (" + loader.error + ") for image " + path);
			yield break;
		}
		
		destTexture.mainTexture = loader.texture;
		loader.Dispose ();
		loader = null;
	}
}
