/*
 * Derives the game state from the active scene's build index, so the scene order in the build
 * settings must match the GameState values. Update compares that state with the stored one and
 * raises OnGameStateChanged once per change. CurrentGameState starts at None, so the first frame
 * in a scene that maps to another state raises the event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


public class GameFlowManager : PersistentManager
{
    public GameStateEvent OnGameStateChanged = new GameStateEvent();
    public GameState CurrentGameState = GameState.None;

    public static GameState StaticActiveGameState { get { return (GameState)(SceneManager.GetActiveScene().buildIndex); } }
    public static bool StaticIsInGame { get { return StaticActiveGameState == GameState.InGame; } }

    public bool IsInGame { get { return StaticIsInGame; } }
    public GameState ActiveGameState { get { return StaticActiveGameState; } }

    protected override void Update()
    {
        base.Update();

        GameState active_game_state = ActiveGameState;
        if(active_game_state != CurrentGameState)
        {
            CurrentGameState = active_game_state;
            OnGameStateChanged.Invoke(CurrentGameState);
        }
    }
}

public class GameStateEvent : UnityEvent<GameState> { }
