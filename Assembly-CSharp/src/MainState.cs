/*
 * Holds the game phase as one static value, changed only by these methods. None of them sets
 * WarmUp.
 */
using UnityEngine;

public class MainState{

	public static State state {get; private set;}

	public static void StateHome(){
		state = State.Home;
	}

	public static void StatePlay(){
		state = State.Play;
	}

	public static void StateGameOver(){
		state = State.GameOver;
	}

	public static void StatePause(){
		state = State.Pause;
	}

	public static State GetState {
		get {
			return state;
		}
	}

	public enum State{
		Home,
		Play,
		Pause,
		GameOver,
		WarmUp
	}
}
