using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Three AudioSources on one object: music, SFX and jingles, so each volume is set separately.
/// </summary>
public class SoundManager : MonoSingleton<SoundManager>
{
	protected AudioSource pSourceMusic;
	protected AudioSource pSourceSFX;
	protected AudioSource pSourceJingle;
	
	//List of allowed extensions for loading audio clips
	protected List<string> validExtensions;
	
	//List of audio clip instances, one for each song
	protected List<AudioClip> clips = new List<AudioClip>();
	protected List<string> clipsFileNames = new List<string>();
	
	/// <summary>
	/// Index into clipsFileNames, not clips; clips holds at most the one track loaded last.
	/// </summary>
	protected int pCurrentPlaylistPos = 0;
	
	void Awake()
	{
		if(pSourceMusic == null)
		{
			pSourceMusic = base.gameObject.AddComponent<AudioSource>();
		}
		
		if(pSourceSFX == null)
		{
			pSourceSFX = base.gameObject.AddComponent<AudioSource>();
		}
		
		if(pSourceJingle == null)
		{
			pSourceJingle = base.gameObject.AddComponent<AudioSource>();
		}
		
		//Add compatible types to our list of allowed types
		this.validExtensions = new List<string>(){".ogg", ".wav"};
	}
	
	// ================
	// SOUND MANAGEMENT
	// ================
	
	public bool isReadyToPlay()
	{
		if(this.clips == null || this.clips.Count == 0)
		{
			return (false);
		}
		
		// Resets an out-of-range position to 0, but then indexes clips with it; a position past 0
		// with one loaded clip is reset to 0 rather than read out of range.
		if(this.pCurrentPlaylistPos >= this.clips.Count || this.pCurrentPlaylistPos < 0)
		{
			this.pCurrentPlaylistPos = 0;
		}

		// Reports the state of clip 0 in practice, since loadMusic keeps a single clip.
		return (this.clips[this.pCurrentPlaylistPos].loadState == AudioDataLoadState.Loaded);
	}
	
	protected bool isValidFileType(string fileName)
	{
		return (validExtensions.Contains(Path.GetExtension(fileName)));
	}
	
	// ========
	// Settings
	
	public void changeMusicVolume(float volume)
	{
		if(pSourceMusic != null)
		{
			pSourceMusic.volume = volume;
		}
	}
	
	public void playMusic()
	{
		// Stop-by-name before start so two playlist coroutines never run at once; this only works
		// because the coroutine is started by its string name.
		base.StopCoroutine("loadAndPlayMusic");
		base.StartCoroutine("loadAndPlayMusic");
	}
	
	public void stopMusic()
	{
		if(pSourceMusic != null)
		{	
			pSourceMusic.Stop();
			
			pCurrentPlaylistPos = 0;
			
			// Cancels the timer that would advance the playlist; the loading coroutine itself is
			// not stopped and still schedules the next song once it finishes.
			base.CancelInvoke("playNextSongInPlaylist");
		}
	}
	
	// ========
	// Coroutine
	
	private IEnumerator loadAndPlayMusic()
    {
		// No song in the playlist
		if(this.clipsFileNames == null || this.clipsFileNames.Count == 0)
		{
			yield break;
		}
		
		// The current playlist pos is greater than the count of the playlist
		pCurrentPlaylistPos = pCurrentPlaylistPos % this.clipsFileNames.Count;
		
		// Check of the music player
		if(pSourceMusic == null)
		{
			Debugger.LogError("SoundManager >> loadAndPlayMusic : this.pSourceMusic == null");
		}

		// Drop the previous song so a failed load cannot replay it
		this.clearMusics();
		
		// Coroutine to load the song to play
		yield return base.StartCoroutine(this.loadMusic(this.clipsFileNames[this.pCurrentPlaylistPos]));
		
		// Check to start the song and launch the timer before the next song in the playlist
		if(pSourceMusic != null && this.clips != null && this.clips.Count > 0)
		{
			this.pSourceMusic.clip = this.clips[0];
			this.pSourceMusic.loop = false;
			this.pSourceMusic.playOnAwake = true;	
			this.pSourceMusic.Play();
		}
		
		// Timeout before the next song
		if(base.IsInvoking("playNextSongInPlaylist"))
		{
			base.CancelInvoke("playNextSongInPlaylist");
		}
		// Advances after the clip length in seconds. Skipped if clips is empty, so a playlist whose
		// load failed stops here.
		if(this.clips.Count > 0)
		{
			base.Invoke("playNextSongInPlaylist", this.clips[0].length);
		}
    }
	
	public void playNextSongInPlaylist()
	{	
		this.pCurrentPlaylistPos++;
		
		this.playMusic();
	}
	
	// ===========
	// File Names

	static private bool shufflePlaylist = true;

	/// <summary>
	/// Replaces the playlist with files whose full path contains a filter, case-insensitive. With
	/// needAllFilters every filter must appear, otherwise any one does. Null or empty filters keep
	/// every file. A missing directory leaves the old list.
	/// </summary>
	public void loadMusicFileNames(string[] categoryFilters = null, bool needAllFilters = false)
	{
		// Check of the path of the music directory
		string filePathToLoad = SystemUtil.combinePath(PreferencesManager.pathToGameSoundData, PreferencesManager.gameMusicDir);
		
		if (!SystemUtil.streamingAssetDirExists(filePathToLoad))
		{
			Debugger.LogWarning(">> loadMusicFileNames >> MusicFileNotFound : filePathToLoad = " + filePathToLoad);
	
			// Do not show this alert too often if the music directory is missing
			if(PreferencesManager.showSoundNotFoundAlert)
			{
				MonoSingleton<AlertManager>.Instance.alertSoundFileNotFound();
			}
			
			return;
		}
		
		this.clipsFileNames.Clear();
		
		// Match candidates
		List<FileInfo> availableMusicFilesInfos = new List<FileInfo>(SystemUtil.getAllFilesNameFromStreamingAssetsPath(filePathToLoad, true, true));
		
		if(availableMusicFilesInfos == null)
		{
			return;
		}
		
		if(categoryFilters != null && categoryFilters.Length > 0) // Apply the categories filters
		{
			// Check files in the music directory
			for(int i = 0; i < availableMusicFilesInfos.Count; i++)
			{	
				FileInfo availableMusicFileInfos = availableMusicFilesInfos[i];
				
				bool match = false;
				
				foreach(string categoryFilter in categoryFilters)
				{
					// If the file match the category
					if(availableMusicFileInfos.FullName.ToLower().Contains(categoryFilter.ToLower()))
					{
						// No need to find more category filters in the file
						match = true;
						
						// Unless we need, to match all the filters to pass
						if(needAllFilters == true)
						{
							continue;
						}
						else
						{
							break;
						}
					}
					// If we need to match all filters and any was found in the file
					else
					{
						if(needAllFilters == true)
						{
							match = false;
							break;
						}

						continue;
					}
				}
					
				// If the file was not catched by any of the filters
				if(match == false)
				{
					// Remove it of the list for the playlist
					availableMusicFilesInfos.Remove(availableMusicFileInfos);
					
					// Steps back because Remove shifted the next item into this index.
					i--;
				}
			}
		}
		
		if(SoundManager.shufflePlaylist == true)
		{
			// Shuffle the playlist
			availableMusicFilesInfos = SystemUtil.shuffleList<FileInfo>(availableMusicFilesInfos);
		}
		
		// Add the file names in the music playlist and check their file format
		System.Text.StringBuilder buf = new System.Text.StringBuilder();
		int trackIndex = 0;
		
		foreach(FileInfo availableMusicFileInfos in availableMusicFilesInfos)
		{
			// Extension check is case-sensitive against .ogg and .wav, so ".OGG" files are
			// skipped.
			if(this.isValidFileType(availableMusicFileInfos.Name))
			{
				this.addMusicFileNameInPlaylist(availableMusicFileInfos.FullName);
				
				buf.AppendLine(string.Format("* {0}: {1}", trackIndex, availableMusicFileInfos.FullName));
				trackIndex++;
			}
		}
		
		Debugger.Log("loadMusicFileNames:\n" + buf.ToString());
	}
	
	private void clearMusics()
	{
		foreach(AudioClip clip in this.clips)
		{
			// Unity objects need explicit destruction; dropping them from the list would not free
			// the audio data.
			GameObject.DestroyImmediate(clip);
		}
		
		this.clips.Clear();
	}
	
	private void addMusicFileNameInPlaylist(string path)
	{
		this.clipsFileNames.Add(path);
	}
	
	private IEnumerator loadMusic(string filename)
	{
		// Check of the music file
		string fileToLoad = SystemUtil.combinePath(PreferencesManager.pathToGameSoundData, PreferencesManager.gameMusicDir, filename);
		
		if (!SystemUtil.streamingAssetFileExists(fileToLoad))
		{
			Debugger.LogWarning(">> loadAndPlayMusic >> MusicFileNotFound : fileToLoad = " + fileToLoad);
	
			// Do not show this alert too often if the music file is missing
			if(PreferencesManager.showSoundNotFoundAlert)
			{
				MonoSingleton<AlertManager>.Instance.alertSoundFileNotFound();
			}
			
			yield break;
		}
		
		// Check of the music format
		if(!this.isValidFileType(filename))
		{
			yield break;
		}
		
		// URL to load the audio clip
		WWW www = new WWW(SystemUtil.ressourceFilePath(fileToLoad));
		
		if(www == null)
		{
			yield break;
		}
		
		// Trying to load the song
		AudioClip clip = www.GetAudioClip(false);
		
		// Was the file load ?
		if(clip == null)
		{
			yield break;
		}
		
		// Was the file load or in memory road ?
		if(string.IsNullOrEmpty(www.error) == false)
		{
			Debugger.LogError("loadAndPlayMusic : Sound Not Loaded : " + SystemUtil.ressourceFilePath(fileToLoad) + ", Error : " + www.error);
			
			yield break;
		}
		
		// Does the file must stream or is it ready to play ?
        while(clip.loadState == AudioDataLoadState.Loading || clip.loadState == AudioDataLoadState.Unloaded)
        {
            yield return www;
        }
		
		// Is the file valid ?
		if(clip.loadState != AudioDataLoadState.Loaded)
		{
			yield break;
		}
		
		clip.name = Path.GetFileName(fileToLoad);

		// Clear the scenes music
		this.clearMusics();
		
		// Put in the list
		this.clips.Add (clip);
		
		// Release the WWW object
		www.Dispose();
		www = null;
    }

	// ========
	// SFX
	
	// ========
	// Settings
	
	public void changeSoundVolume (float volume)
	{
		if(pSourceSFX!=null)
		{
			pSourceSFX.volume = volume;
			// A zero volume disables both sources, so the readiness checks refuse SFX and jingles
			// until the volume is raised.
			pSourceSFX.enabled = pSourceSFX.volume > 0 ? true : false;
		}
		
		if(pSourceJingle!=null)
		{
			pSourceJingle.volume = volume;
			pSourceJingle.enabled = pSourceJingle.volume > 0 ? true : false;
		}
	}

	public bool isSFXSourceReadyToPlay()
	{
		return (
			this.pSourceSFX != null &&
			this.pSourceSFX.enabled == true &&
			this.pSourceSFX.gameObject != null && this.pSourceSFX.gameObject.activeInHierarchy &&
			this.pSourceSFX.volume > 0
		);
	}

	/// <summary>
	/// Plays the SFX from the main audio listener.
	/// </summary>
	/// <param name='filename'>
	/// Filename.
	/// </param>
    public void playSFX (string filename) 
	{
		// Check of the state of the SFX
		if(this.isSFXSourceReadyToPlay() == false)
		{
			return;
		}

		// Check of the music file
		string filePathToLoad = SystemUtil.combinePath(PreferencesManager.pathToGameSoundData, PreferencesManager.gameSFXDir, filename);

		if (!SystemUtil.streamingAssetFileExists(filePathToLoad))
		{
			Debugger.LogError(">> playSFX >> SoundFileNotFound : fileToLoad = " + filePathToLoad);

			// Do not show this alert too often if the music file is missing
			if(PreferencesManager.showSoundNotFoundAlert)
			{
				MonoSingleton<AlertManager>.Instance.alertSoundFileNotFound();
			}
			
			return;
		}
		
		// Check of the music format
		if(isValidFileType(filename))
		{
			StartCoroutine(loadSFXAndPlay(filePathToLoad));
		}
    }
	
	/// <summary>
	/// Plays a random SFX from the main audio listener.
	/// </summary>
	/// <param name='filename'>
	/// Filename.
	/// </param>
	/// <param name='variants'>
	/// Number of varients of the sounf file with same name.
	/// </param>
	public void playRandomSFX (string filename, int variants) 
	{
		// Check of the state of the SFX
		if(this.isSFXSourceReadyToPlay() == false)
		{
			return;
		}

		// Variant 0 keeps the base name, others get a suffix before the extension. E.g. "hit.ogg"
		// with variants 3 gives "hit.ogg", "hit2.ogg" or "hit3.ogg", never "hit1".
		int random = UnityEngine.Random.Range(0, variants);
			
		// Replace acts on every occurrence of the extension text, not only the ending.
		filename = filename.Replace(PreferencesManager.defaultSoundFileExtension, (random == 0 ? string.Empty : (random+1).ToString() ) + PreferencesManager.defaultSoundFileExtension);

		this.playSFX(filename);
	}
	
	/// <summary>
	/// Plays a random SFX from an AudioSource.
	/// </summary>
	/// <param name='filename'>
	/// Filename.
	/// </param>
	/// <param name='variants'>
	/// Number of varients of the sounf file with same name.
	/// </param>
	/// <param name='parent'>
	/// Parent of the AudioSource child for the SFX.
	/// </param>
	public void addAndPlayRandomEmbeddedSFX (string filename, int variants, GameObject parent = null) 
	{
		// Check of the state of the SFX
		if(this.isSFXSourceReadyToPlay() == false)
		{
			return;
		}

		// Check if the parent is activeSelf
		if(parent != null && parent.activeSelf == false)
		{
			return;
		}
		
		int random = UnityEngine.Random.Range(0, variants);
			
		filename = filename.Replace(PreferencesManager.defaultSoundFileExtension, (random == 0 ? string.Empty : (random+1).ToString() ) + PreferencesManager.defaultSoundFileExtension);
			
		this.addAndPlayEmbeddedSFX(filename, parent);
	}
	
	/// <summary>
	/// Plays a SFX from an AudioSource.
	/// </summary>
	/// <param name='filename'>
	/// Filename.
	/// </param>
	/// <param name='parent'>
	/// Parent of the AudioSource child for the SFX.
	/// </param>
	public void addAndPlayEmbeddedSFX (string filename, GameObject parent = null) 
	{
		// Check of the state of the SFX
		if(this.isSFXSourceReadyToPlay() == false)
		{
			return;
		}
		
		// Check of the music file
		string filePathToLoad = SystemUtil.combinePath(PreferencesManager.pathToGameSoundData, PreferencesManager.gameSFXDir, filename);
		
		if (!SystemUtil.streamingAssetFileExists(filePathToLoad))
		{
			Debugger.LogError(">> addAndPlayEmbeddedSFX >> SoundFileNotFound : fileToLoad = " + filePathToLoad);

			// Do not show this alert too often if the music file is missing
			if(PreferencesManager.showSoundNotFoundAlert)
			{
				MonoSingleton<AlertManager>.Instance.alertSoundFileNotFound();
			}
			
			return;
		}
		
		// Check of the music format
		if(isValidFileType(filename))
		{
			StartCoroutine(loadEmbeddedSFXAddAndPlay(filePathToLoad, parent));
		}
    }

	/// <summary>
	/// Plays the SFX clip once.
	/// </summary>
	protected void playOneShotSFX (AudioClip clip) 
	{
		// Check of the state of the SFX
		if(this.isSFXSourceReadyToPlay() == false)
		{
			return;
		}
		
		if(clip == null)
		{
			return;
		}
		
		this.pSourceSFX.clip = clip;
		this.pSourceSFX.loop = false;
		this.pSourceSFX.playOnAwake = true;
		this.pSourceSFX.PlayOneShot(this.pSourceSFX.clip);
	}

	/// <summary>
	/// Plays the SFX clip from an added AudioSource.
	/// </summary>
	protected GameObject addAndPlayOneShotEmbeddedSFX (AudioClip clip, GameObject parent)
	{
		// Check of the state of the SFX
		if(this.isSFXSourceReadyToPlay() == false)
		{
			return (null);
		}
		
		if(clip==null || pSourceSFX.volume==0f)
		{
			return (null);
		}
		
		UnityEngine.Object o;		
		// The prefab is loaded from Resources on every call; a missing prefab disables all
		// embedded SFX.
		o = Resources.Load ( PreferencesManager.prefabsAudioSourcePath );
		
		if (o==null)
		{
			Debugger.LogError(string.Format("Prefab for LoadSoundAddAndPlay invalid : {0}", PreferencesManager.prefabsAudioSourcePath));
			
			return (null);
		}
		
		GameObject audioSourceGameObject = Instantiate(o) as GameObject;
		
		if(parent != null)
		{
			// Parenting makes the sound follow the parent; with no parent it stays at the prefab's
			// own position.
			audioSourceGameObject.transform.parent = parent.transform;
			audioSourceGameObject.transform.localPosition = Vector3.zero;
		}

		if(audioSourceGameObject.activeSelf == false)
		{
			audioSourceGameObject = null;
			o = null;
			
			return (null);
		}
					
		AudioSource audioSource = audioSourceGameObject.GetComponent<AudioSource>();
			
		if (audioSource==null)
		{
			audioSourceGameObject = null;
			o = null;
			
			return (null);
		}
			
		// Extra sound behaviour
		
		// EmbededSFXSource is ready to play
		if (this.pSourceSFX != null &&
			audioSource.enabled == true &&
			audioSource.gameObject != null && audioSource.gameObject.activeInHierarchy &&
			audioSource.gameObject.activeInHierarchy
		)
		{
			audioSource.clip = clip;
			// Copies the SFX volume once; later volume changes do not affect a sound already
			// playing.
			audioSource.volume = this.pSourceSFX.volume;
			audioSource.loop = false;
			audioSource.playOnAwake = true;
			audioSource.PlayOneShot(clip);
		}
		
		o = null;
		
		return (audioSourceGameObject);
	}

	// ========
	// Coroutine

	private IEnumerator loadSFXAndPlay (string path) 
	{
		// URL to load the audio clip
		WWW www = new WWW(SystemUtil.ressourceFilePath(path));
		
		if(www == null)
		{
			yield break;
		}
		
		// Trying to load the song
		AudioClip clip = www.GetAudioClip(false);
		
		// Was the file load ?
		if(clip == null)
		{
			yield break;
		}
		
		// Was the file load or in memory road ?
		if(string.IsNullOrEmpty(www.error) == false)
		{
			Debugger.LogError("LoadSFXAndPlay : Sound Not Loaded : " + SystemUtil.ressourceFilePath(path) + ", Error : " + www.error);
			
			yield break;
		}
		
		// Does the file must stream or is it ready to play ?
        while(clip.loadState == AudioDataLoadState.Loading || clip.loadState == AudioDataLoadState.Unloaded)
        {
            yield return www;
        }
		
		// Is the file valid ?
		if(clip.loadState != AudioDataLoadState.Loaded)
		{
			yield break;
		}
		
		clip.name = Path.GetFileName(path);
		
		// Play it
		this.playOneShotSFX(clip);

		// Wait during the sound is played
		yield return (new WaitForSeconds(clip.length));
		
		// Release the memory of the audio clio
		GameObject.DestroyImmediate(clip);

		// Release the WWW object
		www.Dispose();
		www = null;
	}
	
	private IEnumerator loadEmbeddedSFXAddAndPlay (string path, GameObject parent)
	{
		// URL to load the audio clip
		WWW www = new WWW(SystemUtil.ressourceFilePath(path));
		
		if(www == null)
		{
			yield break;
		}
		
		// Trying to load the song
		AudioClip clip = www.GetAudioClip(false);
		
		// Was the file load ?
		if(clip == null)
		{
			yield break;
		}
		
		// Was the file load or in memory road ?
		if(string.IsNullOrEmpty(www.error) == false)
		{
			Debugger.LogError("LoadEmbeddedSFXAddAndPlay : Sound Not Loaded : " + SystemUtil.ressourceFilePath(path) + ", Error : " + www.error);
			
			yield break;
		}
		
		// Does the file must stream or is it ready to play ?
        while(clip.loadState == AudioDataLoadState.Loading || clip.loadState == AudioDataLoadState.Unloaded)
        {
            yield return www;
        }
		
		// Is the file valid ?
		if(clip.loadState != AudioDataLoadState.Loaded)
		{
			yield break;
		}
		
		clip.name = Path.GetFileName(path);
		
		GameObject audioSourceGameObject = null;
		
		// Play it
		audioSourceGameObject = this.addAndPlayOneShotEmbeddedSFX(clip, parent);	

		yield return (new WaitForSeconds(clip.length));
		
		if(audioSourceGameObject != null)
		{
			// The instantiated source is removed along with the clip after playback; if the parent
			// was destroyed first, Unity destroys it with the parent.
			Destroy(audioSourceGameObject);
		}
		
		// Release the memory of the audio clio
		GameObject.DestroyImmediate(clip);
		
		// Release the WWW object
		www.Dispose();
		www = null;
	}

	// ========
	// Jingle

	// ========
	// Settings

	public bool isJingleSourceReadyToPlay()
	{
		return (
			this.pSourceJingle != null &&
			this.pSourceJingle.enabled == true &&
			this.pSourceJingle.gameObject != null && this.pSourceJingle.gameObject.activeInHierarchy &&
			this.pSourceJingle.volume > 0
		);
	}

	public void playJingle (string filename) 
	{
		// Check of the state of the jingle
		if(this.isJingleSourceReadyToPlay() == false)
		{
			return;
		}
		
		// Check of the audio file
		string filePathToLoad = SystemUtil.combinePath(PreferencesManager.pathToGameSoundData, PreferencesManager.gameSFXDir, filename);
		
		if (!SystemUtil.streamingAssetFileExists(filePathToLoad))
		{
			Debugger.LogError(">> playJingle >> SoundFileNotFound : fileToLoad = " + filePathToLoad);

			// Do not show this alert too often if the audio file is missing
			if(PreferencesManager.showSoundNotFoundAlert)
			{
				MonoSingleton<AlertManager>.Instance.alertSoundFileNotFound();
			}
			
			return;
		}
		
		// Check of the audio file format
		if(isValidFileType(filename))
		{
			StartCoroutine(loadJingleSoundAndPlay(filePathToLoad));
		}
	}

	/// <summary>
	/// Plays the audio file.
	/// </summary>
	protected void playOneShotJingle (AudioClip clip) 
	{
		// Check of the state of the SFX
		if(this.isJingleSourceReadyToPlay() == false)
		{
			return;
		}
		
		if(clip == null)
		{
			return;
		}
		
		this.pSourceJingle.clip = clip;
		this.pSourceJingle.loop = false;
		this.pSourceJingle.playOnAwake = true;
		this.pSourceJingle.PlayOneShot(this.pSourceJingle.clip);
	}
	
	// ========
	// Coroutine

	private IEnumerator loadJingleSoundAndPlay (string path)
	{
		// URL to load the audio clip
		WWW www = new WWW(SystemUtil.ressourceFilePath(path));
		
		if(www == null)
		{
			yield break;
		}
		
		// Trying to load the song
		AudioClip clip = www.GetAudioClip(false);
		
		// Was the file load ?
		if(clip == null)
		{
			yield break;
		}
		
		// Was the file load or in memory road ?
		if(string.IsNullOrEmpty(www.error) == false)
		{
			Debugger.LogError("LoadJingleSoundAndPlay : Sound Not Loaded : " + SystemUtil.ressourceFilePath(path) + ", Error : " + www.error);
			
			yield break;
		}
		
		// Does the file must stream or is it ready to play ?
        while(clip.loadState == AudioDataLoadState.Loading || clip.loadState == AudioDataLoadState.Unloaded)
        {
            yield return www;
        }
		
		// Is the file valid ?
		if(clip.loadState != AudioDataLoadState.Loaded)
		{
			yield break;
		}
		
		clip.name = Path.GetFileName(path);
		
		// Play it
		this.playOneShotJingle(clip);
		
		yield return (new WaitForSeconds(clip.length));
		
		// Release the memory of the audio clio
		GameObject.DestroyImmediate(clip);

		// Release the WWW object
		www.Dispose();
		www = null;
	}

	// ================
	// SCENES SELECTION
	// ================

	// ========
	// MainMenu
	public void loadAndPlayMainMenuMusics() 
	{
		base.StartCoroutine(this.loadAndPlayMainMenuMusics_Coroutine());
	}
	
	private IEnumerator loadAndPlayMainMenuMusics_Coroutine()
	{
		// Coroutine to load the song to play
		yield return base.StartCoroutine(this.loadMainMenuMusicFileNames());

		// Call Play Music
		playMusic();
  	}
	
	private IEnumerator loadMainMenuMusicFileNames()
	{
		// Load and Play Music by Category	
		loadMusicFileNames(
			new string[]{
				"{MainMenu}"
		    },
			false
		);		
		
		yield break;
	}

	// ====
	// Game
	
	public void loadAndPlayGameMusics() 
	{
		base.StartCoroutine(this.loadAndPlayGameMusics_Coroutine());
	}
	
	private IEnumerator loadAndPlayGameMusics_Coroutine()
	{
		// Coroutine to load the song to play
		yield return base.StartCoroutine(this.loadGameMusicFileNames());

		// Call Play Music
		playMusic();
  	}
		
	/// <summary>
	/// Always includes {Common}, plus one {alias} filter per human player with a valid nation; any
	/// one matching filter is enough. Runs synchronously despite being a coroutine.
	/// </summary>
	private IEnumerator loadGameMusicFileNames()
	{
		// Load the filters
		List<string> filters = new List<string>(){
			"{Common}"
		};

		// Load the music of the player
		Player[] players = GameController.Instance.players.humanPlayerList;
		
		if(players != null && players.Length > 0)
		{
			Nation nation = null;
			
			// Is there any music for the player nation ?
			foreach (Player player in players)
			{
				// No nation
				if (player.nationId == null || !player.nationId.valid())
				{
					continue;
				}
				
				nation = player.nationId.toNation();
				
				filters.Add("{" + nation.alias + "}");
			}
		}
		
		// Load and Play Music by Category	
		// {Nation1,Nation2}
		loadMusicFileNames(
			filters.ToArray(),
			false
		);
		
		yield break;
	}
}
