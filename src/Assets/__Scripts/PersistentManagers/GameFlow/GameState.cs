// The scenes' build indices (GameFlowManager casts the active scene's): 0 Bootloader, 1 Splashscreen.
public enum GameState
{
    None = 0, MainMenu = 2, InGame = 3
}
