using UnityEngine;

/// <summary>
/// Battle menu: shows the win or lose panel once per battle with its payout, and pauses or resumes the battle.
/// </summary>
public class GameMenu : MonoBehaviour 
{
	public static GameMenu Instance;

	public enum State { Game, Pause, End }
	public State state;

	public Transform win_gui;
	public Transform lose_gui;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Only the first call of a battle counts. The saved balance gains EnemyCount.bonuce on a win and loses
	/// EnemyCount.antBonuce on a loss.
	/// </summary>
	public void OnEnd(bool win)
	{
		if(state == State.End)
		{
			return;
		}
		state = State.End;

		if(win)
		{
			win_gui.gameObject.SetActive(true);
			PlayerPrefs.SetInt("balanse", PlayerPrefs.GetInt("balanse") + EnemyCount.bonuce);
		} else {
			lose_gui.gameObject.SetActive(true);
			PlayerPrefs.SetInt("balanse", PlayerPrefs.GetInt("balanse") - EnemyCount.antBonuce);
		}
	}

	/// <summary>
	/// The pause button's handler: Game becomes Pause and back, and time stands while paused.
	/// </summary>
	public void OnPause()
	{
		if(state == State.End)
		{
			return;
		}
		state = state == State.Game ? State.Pause : State.Game;

		MApplication.instance.pause = state == State.Pause;
		Time.timeScale = state == State.Pause ? 0 : 1;
	}
}
