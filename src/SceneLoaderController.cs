/*
 * Tracks a stack of game scenes in two layers: SceneLoaderModel holds the scene names, while
 * scenesLoaded holds the GameObject named after each scene, which is found once its load finishes.
 * pushScene or pushSceneLoading starts a load, sets loading and pushes the name. sceneLoadedEvent
 * must then be called to record the object, hide the previous scene if asked, clear loading and
 * start any request that pushScene queued in the meantime. popScene pops both stacks at once,
 * reactivating the previous object and destroying the current one. Non-additive loads and reloads
 * empty both stacks first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Used to show or hide loading screen
/// </summary>
public class SceneLoaderController
{
	/// <summary>
	/// A push request held while a load is in progress, later replayed by loadWaitingQueueScene
	/// with the same three arguments.
	/// </summary>
	protected struct QueueSceneEntity
	{
		public readonly string pSceneToShow;
		public readonly bool pAdditive;
		public readonly bool pHidePreviousScene;

		public QueueSceneEntity (string sceneToShow, bool additive, bool hidePreviousScene)
		{
			this.pSceneToShow = sceneToShow;
			this.pAdditive = additive;
			this.pHidePreviousScene = hidePreviousScene;
		}
	}
	
	private SceneLoaderModel model;
	/// <summary>
	/// Scene GameObjects in push order, with the last one in front. Only sceneLoadedEvent adds to
	/// it, so it can hold fewer entries than model.scenes when no object is named after a scene.
	/// </summary>
	private GameObject[] scenesLoaded;
	
    public SceneLoaderController() 
	{
		model = new SceneLoaderModel();
	}
	
	// loading progress
    public bool loading { private set; get; }
	
	/// <summary>
	/// Set by each push and read by sceneLoadedEvent, which clears it only after hiding a previous
	/// scene.
	/// </summary>
	private bool pHidePreviousScene = false;
	
	/// <summary>
	/// Contains the queued scene to show
	/// </summary>
	private QueueSceneEntity[] pQueueScene = null;
	

    /// <summary>
    /// Returns null on an empty array, which clearScenesLoaded leaves behind until a later
    /// addScene.
    /// </summary>
    private GameObject currentSceneObject 
	{
        get 
		{ 
			if(scenesLoaded!=null && scenesLoaded.Length > 0)
				return scenesLoaded[scenesLoaded.Length - 1];
			else
				return null;
		}
    }

    /// <summary>
    /// The second-to-last entry, which popScene brings back and sceneLoadedEvent hides.
    /// </summary>
    private GameObject previousSceneObject 
	{
        get 
		{
			if(scenesLoaded!=null && scenesLoaded.Length > 1)
				return scenesLoaded[scenesLoaded.Length - 2];
			else
				return null;
		}
    }

    public string getRandomLoadingTipText () 
	{
        return (model.getRandomLoadingTipText());
    }

    public void showLastLoadedScene () 
	{
		for(int i = 0; scenesLoaded != null && i < scenesLoaded.Length; i++)
		{
			Debugger.Log("SceneLoaded " + i + " - " + scenesLoaded[i]);
		}
		
		for(int i = 0; pQueueScene != null && i < pQueueScene.Length; i++)
		{
			Debugger.Log("SceneQueued " + i + " - " + pQueueScene[i]);
		}

		Debugger.Log("Loading = " + loading);
        
		if (loading)
		{
			return;
		}
        
		// Reloads the current scene name as a single scene; both stacks keep their entries.
		Application.LoadLevel(model.currentScene);
    }

    public bool visibleSceneIsGUI () 
	{
        return (model!=null ? model.isGUI() : false);
    }

    /// <summary>
    /// Loads the loading scene in place of sceneToShow but records sceneToShow on the model, so
    /// sceneLoadedEvent then looks for an object named after sceneToShow. Unlike pushScene, a call
    /// made while loading is dropped rather than queued.
    /// </summary>
    public void pushSceneLoading (string sceneToShow, bool additive = true, bool hidePreviousScene = true) 
	{
        // A loading is already in progress
		if (loading)
		{
			return;
		}

		if (model.isLoaded(sceneToShow))
		{
			return;
		}

		this.pHidePreviousScene = hidePreviousScene;
		
        loading = true;
        
		if (additive) 
		{
			Application.LoadLevelAdditive(SceneUtil.loading);
		} else 
		{
			// clear all scene loaded in previous loading
			this.clearScenesLoaded();
			
			model.clearScenes();
			
			Application.LoadLevel(SceneUtil.loading);
		}
        
		model.pushScene(sceneToShow);
    }
	
	public void pushScene (string sceneToShow, bool additive = true, bool hidePreviousScene = true) 
	{
        //A loading is alreay in progress
		if (loading)
		{
			// The queue is appended by copying it into a list and back, and it is served first in,
			// first out.
			List<QueueSceneEntity> newPQueueScene = null;
			
			if (this.pQueueScene == null)
			{
				newPQueueScene = new List<QueueSceneEntity>();
			}
			else
			{
				newPQueueScene = new List<QueueSceneEntity>(this.pQueueScene);
			}
			
			newPQueueScene.Add(new QueueSceneEntity(sceneToShow, additive, hidePreviousScene));
			
			this.pQueueScene = newPQueueScene.ToArray();
			
			return;
		}
		
		// A name already on the model stack is ignored without loading.
		if (model.isLoaded(sceneToShow))
		{
			return;
		}

		this.pHidePreviousScene = hidePreviousScene;
		
        loading = true;
		
		if (additive) 
		{
			Application.LoadLevelAdditive(sceneToShow);
		} 
		else 
		{
			// clear all scene loaded in previous loading
			this.clearScenesLoaded();
			
			model.clearScenes();
			
			Application.LoadLevel(sceneToShow);
		}
        
		// The name is pushed after the load call, so sceneLoadedEvent sees it as currentScene.
		model.pushScene(sceneToShow);
    }
	
    public void popScene () 
	{
        if (loading) 
		{
            Debugger.LogWarning("Scene is Loading or Scene Common script is missing !!");
			return;
		}

        loading = true;
		// Only the name stack changes here; previousSceneObject still reads the object stack,
		// which removeScene shrinks just after.
		model.popScene();

        if (previousSceneObject != null) 
		{
            previousSceneObject.SetActive(true);
            previousSceneObject.SendMessage(PreferencesManager.onInFrontEvent, SendMessageOptions.DontRequireReceiver);
        }
		
		this.removeScene(this.currentSceneObject);
		
        // Popping finishes within this call, so loading is false again before it returns.
        loading = false;
    }

    public void reloadCurrentScene () 
	{
		if (loading)
		{
			return;
		}

		// Read before clearScenes, which would otherwise leave currentScene as an empty string.
		string sceneToReload = model.currentScene;
		
		// clear all scene loaded before reloading
		this.clearScenesLoaded();
		
		model.clearScenes();
		
        Application.LoadLevel(sceneToReload);
		
		model.pushScene(sceneToReload);
    }

    public void closeGUIScenes () 
	{
        // Pops repeatedly until the top is not a GUI scene. For example, names [Map, S_GUI_Spy,
        // S_GUI_MessageBox] pop twice and stop at Map. An empty stack gives "", which is not GUI.
        if (model.isGUI() && !loading) 
		{
            popScene();
        } 
		else 
		{
            return;
        }
        closeGUIScenes();
    }

    public void sceneLoadedEvent () 
	{
        // Must be called once the load started by a push finishes, so that the object whose name
        // equals currentScene can be found.
        GameObject scene = GameObject.Find(model.currentScene);

		// Additive Scene
        if (scene != null) 
		{
			this.addScene(scene);

			scene.SendMessage(PreferencesManager.onInFrontEvent, SendMessageOptions.DontRequireReceiver);
        }
		
		if(this.pHidePreviousScene == true)
		{
			// Hiding needs at least two names; with only one, the flag stays set.
			if (model.scenes != null && model.scenes.Length > 1) 
			{
	            if (previousSceneObject != null) 
				{
	                previousSceneObject.SetActive(false);
	            }
				
				this.pHidePreviousScene = false;
	        }
		}
		
        loading = false;
		
		// Runs after loading is cleared, so the replayed pushScene loads instead of queueing
		// again.
		this.loadWaitingQueueScene();
    }
	
	/// <summary>
	/// Load the waiting queue scene.
	/// </summary>
	private void loadWaitingQueueScene()
	{
		if(this.pQueueScene == null || this.pQueueScene.Length == 0)
		{
			return;
		}
		
		// first item in queue
		QueueSceneEntity queueScene = new QueueSceneEntity(pQueueScene[0].pSceneToShow, pQueueScene[0].pAdditive, pQueueScene[0].pHidePreviousScene);
		
		// remove item
		List<QueueSceneEntity> newPQueueScene = new List<QueueSceneEntity>(this.pQueueScene);
		
		newPQueueScene.RemoveAt(0);
		
		this.pQueueScene = newPQueueScene.ToArray();
		
		// already loaded: move on to the next queued request
		if (model.isLoaded(queueScene.pSceneToShow))
		{
			// An entry that is already loaded is skipped by recursing to the next one; this ends
			// when the queue is empty or a load starts.
			this.loadWaitingQueueScene();
			return;
		}
		
		// load it
		this.pushScene(queueScene.pSceneToShow, queueScene.pAdditive, queueScene.pHidePreviousScene);			
	}

	private void addScene (GameObject scene) 
	{
		if(scene==null)
		{
			return;
		}
		
		List<GameObject> newScenesLoaded = null;
		
		if(this.scenesLoaded==null)
		{
			newScenesLoaded = new List<GameObject>();
		}
		else
		{
			newScenesLoaded = new List<GameObject>(scenesLoaded);
		}
		
		newScenesLoaded.Add(scene);
		
		this.scenesLoaded = newScenesLoaded.ToArray();
	}

    private void removeScene (GameObject scene) 
	{	
		if(scenesLoaded==null || scene==null)
		{
			return;
		}
		
		List<GameObject> newScenesLoaded;

		newScenesLoaded = new List<GameObject>(scenesLoaded);
		
		// Removes the first matching entry, then destroys the object.
		newScenesLoaded.Remove(scene);

		GameObject.Destroy(scene);

		this.scenesLoaded = newScenesLoaded.ToArray();
	}
	
	private void clearScenesLoaded()
	{
		// Empty, not null: currentSceneObject then returns null until a load adds a scene.
		this.scenesLoaded = new List<GameObject>().ToArray();
	}

    public void onChangeLocalization (SystemLanguage locale) 
	{
        // Reloads tips for the locale currently set in LocalizeManager; the locale argument itself
        // is not read.
        model.loadTipsData();
    }
}
