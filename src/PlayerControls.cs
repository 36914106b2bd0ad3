/*
 * Holds the player's health, power and score and turns the attack and defence buttons into shared
 * state. PlayerAttack costs 4 power and PlayerDefense gives back 6, each setting playerState and
 * hiding its button; Healthbar then resolves the exchange, changes health through
 * UpdatePlayerHealth and reads the values for its bars. When a bar marks the player TIRED, Update
 * queues one WaitForTired a second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControls : MonoBehaviour {

    [HideInInspector]
    public float PlayerHealth = 100;

    [HideInInspector]
    public float PlayerScore;

    [HideInInspector]
    public float PlayerPower = 100;
    float playerPowerIncrementVal=6;
    float playerPowerDecrementVal=-4;


    bool waitForTired=false;
    bool waitForIdle=false;

    float waitForNewActionTime=.2f;


    void Start () {
        StateManager.playerState = PlayerState.IDLE;
    }
    /// <summary>
    /// Clamps power to 0..100, so from 98 a defence gives 100, not 104.
    /// </summary>
    public void UpdatePlayerPower(float value) {
        PlayerPower += value;        
		if (PlayerPower <= 0){
			PlayerPower = 0;
		}

        if(PlayerPower >= 100){
            PlayerPower = 100;
        }

    }
	public float GetPlayerPower() {
		return PlayerPower;
	}



	/// <summary>
	/// Score is floored at 0 but has no upper bound.
	/// </summary>
	public void UpdatePlayerScore(float value) {
		PlayerScore += value;
		if (PlayerScore <= 0){
			PlayerScore = 0;
		}
	}
	public float GetPlayerScore() {
		return PlayerScore;
	}

    void Update () {
        // Events for player
        if (StateManager.matchRoundState == MatchRoundState.ENDED){
            // After the round ends the label is rewritten and the state forced to IDLE every
            // frame, so no TIRED recovery is queued.
            GameObject.Find("UI/TextKO").GetComponent<Text>().text="K.O.";
            StateManager.playerState = PlayerState.IDLE;
            return;
        }

        if (StateManager.playerState==PlayerState.TIRED){
            // The flag keeps a TIRED state held over many frames to a single queued WaitForTired,
            // which clears it.
            if (waitForTired==false){
                waitForTired=true;
                Invoke("WaitForTired", 1);
            }
        }
    }

    /// <summary>
    /// Gives back 6 power after one second, usually enough to get off the empty bar, and shows the
    /// buttons again. A recovery still queued when the round ends does nothing.
    /// </summary>
    void WaitForTired(){
        if (StateManager.matchRoundState == MatchRoundState.ENDED){
            return;
        }
        UpdatePlayerPower(playerPowerIncrementVal);
        waitForTired = false;
        StateManager.playerState = PlayerState.IDLE;

        GameObject.Find("UI/PanelHitButtons/ButtonAttack").SetActive(true);
        GameObject.Find("UI/PanelHitButtons/ButtonDefense").SetActive(true);
    }

    public void UpdatePlayerHealth(float value) {
        PlayerHealth += value;
        if (PlayerHealth <= 0){
            PlayerHealth = 0;
        }
        if (PlayerHealth >= 100){
            PlayerHealth = 100;
        }

    }
    public float GetPlayerHealth() {
        return PlayerHealth;
    }

    /// <summary>
    /// The state change is only acted on by Healthbar.Update, and only while its attackable flag is
    /// set.
    /// </summary>
    public void PlayerAttack(){
        StateManager.playerState = PlayerState.ATTACKING;

        UpdatePlayerPower(playerPowerDecrementVal);
        if (GameObject.Find("UI/PanelHitButtons/ButtonAttack").activeInHierarchy == true){
            GameObject.Find("UI/PanelHitButtons/ButtonAttack").SetActive(false);
        }
    }

    public void PlayerDefense(){
        StateManager.playerState = PlayerState.DEFENCING;

        UpdatePlayerPower(playerPowerIncrementVal);
        if (GameObject.Find("UI/PanelHitButtons/ButtonDefense").activeInHierarchy == true){
            GameObject.Find("UI/PanelHitButtons/ButtonDefense").SetActive(false);
        }
    }
}
