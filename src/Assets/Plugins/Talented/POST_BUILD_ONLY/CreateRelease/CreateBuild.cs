/// <summary>
/// Holds constants and path helpers for producing game builds: the four scenes to include, in
/// order, the executable name (game name plus extension), and folder and type names for developer
/// and release builds. Each path helper joins the base folder, the build type folder, the game
/// name, then the major, minor and update numbers written one after another with no separator, an
/// underscore and the build type name. ScenePaths returns a new array on each read.
/// </summary>
public abstract class CreateBuild
{
	public const int MAJOR_VERSION_NUMBER = 1;
	public const int MINOR_VERSION_NUMBER = 2;
	public const int UPDATE_VERSION_NUMBER = 25;

	public const string GAME_NAME = "Talented";


	public const string FILE_EXTENSIION = ".exe";


	public const string BASE_BUILD_PATH = "C:/Publishing/Talented/Builds/";


	public static string[] ScenePaths { get => new string[]
	{
		//Bootloader
		"Assets/Game/_Scenes/Bootloader.unity",
		//Splashscreen
		"Assets/Game/_Scenes/Splashscreen.unity",
		//MainMenu
		"Assets/Game/_Scenes/MainMenu.unity",
		//InGame
		"Assets/Game/_Scenes/InGame.unity"
	};}

    protected static string GetBuildName()
    {
		return GAME_NAME + FILE_EXTENSIION;
    }

    #region Developer Build
    public const string Developer_BuildTypeName = "DevBuild";
	public const string Developer_BuildTypePath = "Developer";

	protected static string GetDeveloperBuildPath()
	{
		return BASE_BUILD_PATH + Developer_BuildTypePath + "/" + GAME_NAME + MAJOR_VERSION_NUMBER.ToString() + MINOR_VERSION_NUMBER.ToString() + UPDATE_VERSION_NUMBER.ToString() + "_" + Developer_BuildTypeName;
	}
	#endregion

	#region Release Build

	public const string Release_BuildTypeName = "ReleaseBuild";
	public const string Release_BuildTypePath = "Release";

	protected static string GetReleaseBuildPath()
	{
		return BASE_BUILD_PATH + Release_BuildTypePath + "/" + GAME_NAME + MAJOR_VERSION_NUMBER.ToString() + MINOR_VERSION_NUMBER.ToString() + UPDATE_VERSION_NUMBER.ToString() + "_" + Release_BuildTypeName;
	}
	#endregion

}
