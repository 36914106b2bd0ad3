/*
 * Enums for the game, round, player and enemy states, plus static fields holding the current
 * values, read and written by the other scripts without an instance.
 */
using UnityEngine;

public enum GameState{
    PLAYING,
    PAUSED,
    STARTING
};


public enum MatchRoundState{
    STARTED, BOXING, ENDED
};
public enum PlayerState{
    IDLE, ATTACKING, DEFENCING, TIRED
};
public enum EnemyState {
    IDLE, ATTACKING, DEFENCING, TIRED
};

public class StateManager : MonoBehaviour {

    public static GameState gameState;
    public static EnemyState enemyState;
    public static PlayerState playerState;

    public static MatchRoundState matchRoundState;

}
