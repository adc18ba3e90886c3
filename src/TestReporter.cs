using UnityEngine;
using System.Text;


/// <summary>
/// Test component that unpacks the bundled data folders on Android devices and logs every path the
/// game uses.
/// </summary>
public class TestReporter : MonoBehaviour
{
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() 
	{
		// Both checks must hold, so desktop and editor runs never unpack anything.
		if (SystemUtil.isOnHandheldDevice() && SystemUtil.isOnAndroidDevice())
		{
			PrepareAndroidDataFiles();
		}
	}

	/// <summary>
	/// Prepares the android data files.
	/// </summary>
	void PrepareAndroidDataFiles()
	{
		// De decompression des archives zip (standard) presentes dans l'archive principale sur le sdcard du peripherique.
		const string inArchiveDirectoryPath = "assets/Data/Config"; 		// Chemin dans le zip
		const string inArchiveScenariosPath = "assets/Data/Scenarios"; 	// Chemin dans le zip
		const string inArchiveGameDataPath = "assets/ColonialConquestData"; 	// Chemin dans le zip

		// Each folder is given as a path inside the application archive, and the list's order is
		// the order handed to the unpacking call.
		string[] directoriesToExtract = {inArchiveDirectoryPath, inArchiveScenariosPath, inArchiveGameDataPath};

		// Datapath (normalement c'est le chemin du jar depuis le sdcard. 
		string dataPath =  Application.dataPath; 

		// Chemin ecriture
		string writablePath = SystemUtil.persistantDataPath();

		// Unpacking runs before the paths are logged, so the log shows the state after the copy
		// into the writable directory.
		ZipUtils.DecompressArchiveDirectories(dataPath, directoriesToExtract, writablePath);

		// Affichage des variables d'environnement
		StringBuilder sBuilder = new StringBuilder();

		sBuilder.AppendLine("Test Variables environnement :");

		sBuilder.AppendFormat("\ncurrentDirPath={0}", SystemUtil.currentDirPath());
		sBuilder.AppendFormat("\ndataPath={0}", SystemUtil.dataPath());
		sBuilder.AppendFormat("\npersistantDataPath={0}", SystemUtil.persistantDataPath());
		sBuilder.AppendFormat("\nstreamingAssetsPath={0}", SystemUtil.streamingAssetsPath());

		sBuilder.AppendFormat("\npathToGameDir={0}", PreferencesManager.pathToGameDir);
		sBuilder.AppendFormat("\npathToGameData={0}", PreferencesManager.pathToGameData);
		sBuilder.AppendFormat("\npathToGameLogDir={0}", PreferencesManager.pathToGameLogDir);
		// This line ends with a tab that the other lines lack.
		sBuilder.AppendFormat("\npathToGameMapsDir={0}\t", PreferencesManager.pathToGameMapsDir);
		sBuilder.AppendFormat("\npathToGameSoundData={0}", PreferencesManager.pathToGameSoundData);
		sBuilder.AppendFormat("\npathToGameGraphicsData={0}", PreferencesManager.pathToGameGraphicsData);
		sBuilder.AppendFormat("\npathToGameUserDir={0}", PreferencesManager.pathToGameUserDir);
		sBuilder.AppendFormat("\npathToGameUserConfigDir={0}", PreferencesManager.pathToGameUserConfigDir);
		sBuilder.AppendFormat("\npathToUserSaveDir={0}", PreferencesManager.pathToUserSaveDir);

		sBuilder.AppendFormat("\nprefabsAnimationArmyWeaponBulletPath={0}", PreferencesManager.prefabsAnimationArmyWeaponBulletPath);

		Debug.Log(sBuilder.ToString());
	}

	/// <summary>
	/// Raises the GU event.
	/// </summary>
	void OnGUI() 
	{
	}
}
