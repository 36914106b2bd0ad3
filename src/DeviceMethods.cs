/*
 * Handles the Escape key (the Android back button) each frame. In the Main scene it loads Ring. In
 * the Ring scene it quits when the round has started or ended, and ends a round that is boxing.
 */
using UnityEngine;

public class DeviceMethods : MonoBehaviour
{
	void Start ()
	{

	}
	
	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.Escape)) {			
			
			if(Application.loadedLevelName=="Ring") {
				
				if( StateManager.matchRoundState == MatchRoundState.ENDED) {
					print("quit");
					Application.Quit();
				}
				else if(StateManager.matchRoundState == MatchRoundState.BOXING) {
					// ENDED is set first, so a second press while still in Ring quits the app.
					StateManager.matchRoundState = MatchRoundState.ENDED;	
					GameObject.Find("UI").GetComponent<Healthbar>().RoundEnded();
					print("ring");
				} else if(StateManager.matchRoundState == MatchRoundState.STARTED) {	
					print("quit");
					Application.Quit();
				}
			} else if(Application.loadedLevelName=="Main") {
				Application.LoadLevel("Ring");
				print("main to ring");
			}
		}
	}
}	
