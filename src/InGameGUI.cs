/*
 * Shows the kill count and the current objective text. The objective index starts at 0, is shown
 * on Start, is advanced by HighlightNextObjective, and is looked up in the env object's
 * objectiveTexts.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameGUI : MonoBehaviour {

	public Text soldier_killed_text;
	public Text objective_text;
	int objective_status;

	void Start()
	{
		show_objective();
	}

	public void update_soldier_killed()
	{
		soldier_killed_text.text = GameManager.soldier_killed.ToString();
	}

	public int GetObjectiveStatus()
	{
		return objective_status;
	}

	public void HighlightNextObjective()
	{
		objective_status++;
		show_objective();
	}

	void show_objective()
	{
		objective_text.text = GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>().objectiveTexts[objective_status];
	}
}
