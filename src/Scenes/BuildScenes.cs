using System;
using System.IO;
using System.Linq;

// What Unity's build settings hold: the scenes of CreateBuild.ScenePaths in order, each with the setup that makes what
// its scene file would hold (engine scene files are not written; each scene is set up in code, see src/Scenes/).
public static class BuildScenes
{
    public static (string name, Action setup)[] List
    {
        get
        {
            Action[] setups = { BootloaderScene.Setup, SplashscreenScene.Setup, MainMenuScene.Setup, InGameScene.Setup };
            return CreateBuild.ScenePaths.Select((path, index) => (Path.GetFileNameWithoutExtension(path), setups[index])).ToArray();
        }
    }
}
