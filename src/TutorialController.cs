/*
 * Runs the first-game tutorial as a step machine. A coroutine waits for the spawned player object.
 * SetPlayer then hides the battle UI, enables the tutorial camera and retags all towers as UnTower
 * except the first. Update moves the camera toward the current preset and advances tutorialStep
 * from 1 to 8 when the player's selection, paths, owned tower count or a pop-up match the step.
 * Each advance may unlock a tower, show the next text and log an analytics event. NextStepText
 * only advances the text index and fires animations; SwitchTextAnim and HideTextAnim apply the
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Telsafen.Kepler.Client.Storage;

public class TutorialController : MonoBehaviour {

	const string PlayerName = "Player(Clone)";

	const string PopUpName = "PopUp(Clone)";

	const float connectTimeLimit = 7;

	[SerializeField]
	int tutorialStep;

	[SerializeField]
	Text tutorialPanel;

	[SerializeField]
	Image tutorialPanelBack;

	/// <summary>
	/// Indexed by cameraStep, which reaches 5, so at least six positions are needed.
	/// </summary>
	[SerializeField]
	Vector3[] tutorialCameraPosition;

	/// <summary>
	/// Indexed by textStep, which reaches 11 when starting from 0; the Russian array needs the same
	/// length.
	/// </summary>
	[SerializeField]
	string[] tutorialStepText;

	[SerializeField]
	string[] tutorialStepTextRus;

	[SerializeField]
	GameObject battlePlayerPanel;

	[SerializeField]
	Animator anim;

	[SerializeField]
	Animator head;

	int cameraStep;

	[SerializeField]
	int textStep;

	bool nextStep;

	Player playerObject;

	/// <summary>
	/// Indices 0 to 3 are unlocked in order by setting their tag back to Tower.
	/// </summary>
	[SerializeField]
	GameObject[] tutorialTower;
		
	void Start () {
		StartCoroutine(PlayerIsLoaded());
	}

	IEnumerator PlayerIsLoaded()
	{
		// Polls once per frame until an object named Player(Clone) exists.
		while (!GameObject.Find(PlayerName))
		{
			yield return null;
		}
		SetPlayer();
	}

	void SetPlayer()
	{
		battlePlayerPanel = GameObject.Find("PlayerUI");
		battlePlayerPanel.SetActive (false);
		playerObject = GameObject.Find(PlayerName).GetComponent<Player>();
		Camera.main.GetComponent<CameraController>().isTutorial = true;
		tutorialStep = 1;
		cameraStep = 0;
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			tutorialPanel.text = tutorialStepTextRus[textStep];
		}
		else
		{
			tutorialPanel.text = tutorialStepText[textStep];
		}
		foreach (GameObject tower in GameObject.FindGameObjectsWithTag("Tower"))
		{
			// Every tower except tutorialTower[0] loses the Tower tag until a later step restores
			// it.
			tower.tag = "UnTower";
		}
		tutorialTower[0].tag = "Tower"; 
	}
	
	void Update () {
		if (GameObject.Find("Camera") && Camera.main.GetComponent<CameraController>().isTutorial && Camera.main.transform.localPosition != tutorialCameraPosition[cameraStep])
		{
			// The factor is seconds since startup over 60, and Lerp clamps it, so after a minute
			// the camera jumps straight to the preset; at 30 seconds it covers half the remaining
			// gap each frame.
			Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, tutorialCameraPosition[cameraStep], Time.unscaledTime/60);
		}
		// Step 0 does nothing; step 8 resets to it so the ending runs only once.
		switch(tutorialStep)
		{
		case(0): 
			return;
			
		case(1): 
			if ( playerObject.selectableTower.Count == 1)
			{
				tutorialTower[1].tag = "Tower";
				if (textStep == 0)
				{
					NextStepText();
				}
				tutorialStep++;
				// Selecting one tower unlocks tower 1, and each advance logs the new step number,
				// here TUTORIAL_STEP_2.
				Amplitude.Instance.logEvent("TUTORIAL_STEP_" + tutorialStep.ToString());
				cameraStep++;
			}
			break;

		case(2):
			// The textStep checks let each text advance only once, even though the conditions stay
			// true on later frames.
			if (playerObject.pathList.Count != 0 && textStep == 1)
			{
				NextStepText();
			}
			if (playerObject.playerTowerCounter == 2)
			{
				// With 10 or more units already in tower 1, the text at index 3 is skipped by
				// advancing twice, from 2 to 4.
				if (tutorialTower[1].GetComponent<Tower>().UnitCount >= 10)
				{
					if (textStep == 2)
					{
						NextStepText();
						NextStepText();
					}
				}
				else
				{
					if (textStep == 2)
					{
						NextStepText();
					}
				}
				tutorialStep++;
				Amplitude.Instance.logEvent("TUTORIAL_STEP_" + tutorialStep.ToString());
				tutorialTower[0].tag = "UnTower";
			}	
			break;
			
		case(3): 
			// Holds here while tower 1 has 10 or more units at level 0; a non-zero LevelTower ends
			// the step.
			if (playerObject.playerTowerCounter == 2 && tutorialTower[1].GetComponent<Tower>().UnitCount >= 10 && tutorialTower[1].GetComponent<Tower>().LevelTower == 0)
			{
				if (textStep == 3)
				{
					NextStepText();
				}
				return;
			}
			else if ( playerObject.playerTowerCounter == 2 && tutorialTower[1].GetComponent<Tower>().LevelTower != 0)
			{
				if (textStep == 4)
				{
					NextStepText();
				}
				playerObject.pathList.Clear();
				tutorialTower[0].tag = "Tower";
				tutorialStep++;
				Amplitude.Instance.logEvent("TUTORIAL_STEP_" + tutorialStep.ToString());
				cameraStep++;
			}
			break;
		
		case(4):
			if ( playerObject.selectableTower.Count == 1 && textStep == 5)
			{
				NextStepText();
			}
			if ( playerObject.pathList.Count != 0 )
			{
				// The step ends when the last point of the path equals the local position of tower
				// 0 or tower 1.
				if (playerObject.pathList[playerObject.pathList.Count-1] == tutorialTower[1].transform.localPosition || playerObject.pathList[playerObject.pathList.Count-1] == tutorialTower[0].transform.localPosition)
				{
					if (textStep == 6)
					{
						NextStepText();
					}
					nextStep = false;
					tutorialStep++;
					Amplitude.Instance.logEvent("TUTORIAL_STEP_" + tutorialStep.ToString());
				}
			}
			break;
			
		case(5):
			// nextStep splits this step: two selected towers first unlock tower 2, then a path
			// with three owned towers unlocks tower 3.
			if ( !nextStep && playerObject.selectableTower.Count == 2)
			{
				if (textStep == 7)
				{
					NextStepText();
				}
				playerObject.pathList.Clear();
				nextStep = true;
				cameraStep++;
				tutorialTower[2].tag = "Tower"; 
			}
			if ( nextStep && playerObject.pathList.Count != 0 && playerObject.playerTowerCounter == 3)
			{
				if (textStep == 8)
				{
					NextStepText();
				}
				nextStep = false;
				tutorialStep++;
				Amplitude.Instance.logEvent("TUTORIAL_STEP_" + tutorialStep.ToString());
				cameraStep++;
				tutorialTower[3].tag = "Tower"; 
			}
			break;
			

		case(6):
			// Steps 6 and 7 wait for the PopUp(Clone) object to appear and then to go away.
			if (GameObject.Find(PopUpName))
			{
				if (textStep == 9)
				{
					NextStepText();
				}
				tutorialStep++;
				Amplitude.Instance.logEvent("TUTORIAL_STEP_" + tutorialStep.ToString());
			} 
			break;

		case(7):
			if (!GameObject.Find(PopUpName))
			{
				cameraStep++;
				if (textStep == 10)
				{
					NextStepText();
				}
				tutorialStep++;
				Amplitude.Instance.logEvent("TUTORIAL_STEP_" + tutorialStep.ToString());
			}
			break;

		case(8):
			// Resetting to 0 keeps the coroutine from being started again next frame.
			StartCoroutine(HideText());
			tutorialStep = 0;
			break;
		}
	}

	IEnumerator HideText()
	{
		// Locks all towers again, then triggers the Hide animation after three seconds.
		foreach (GameObject tower in GameObject.FindGameObjectsWithTag("Tower"))
		{
			tower.tag = "UnTower";
		}
		yield return new WaitForSeconds(3);
		anim.SetTrigger("Hide");
	}

	/// <summary>
	/// Shows the text at textStep; NextStepText alone changes only the index.
	/// </summary>
	public void SwitchTextAnim()
	{
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			tutorialPanel.text = tutorialStepTextRus[textStep];
		}
		else
		{
			tutorialPanel.text = tutorialStepText[textStep];
		}
	}

	/// <summary>
	/// Hides the tutorial text and brings back the battle UI.
	/// </summary>
	public void HideTextAnim()
	{
		tutorialPanelBack.gameObject.SetActive(false);
		tutorialPanel.gameObject.SetActive(false);
		battlePlayerPanel.SetActive(true);
		GameObject.Find("Ui").GetComponent<Ui>().TutorialUi(true);
	}

	/// <summary>
	/// SkipTutorial also calls this, with skip true, which suppresses the completion event.
	/// </summary>
	public void CompleteTutorial(bool skip)
	{
		if (!skip)
		{
			Amplitude.Instance.logEvent("TUTORIAL_COMPLETE");
		}
		// Set to 1 so Loading skips the tutorial on later launches.
		GameplayStorage.FirstGameTrigger = 1;
		Camera.main.GetComponent<CameraController>().isTutorial = false;
		foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
		{
			if (player.GetComponent<Enemy>())
			{
				// Enemy AI starts after 5 seconds and repeats every 10, found by method name.
				player.GetComponent<Enemy>().InvokeRepeating("AiMovement", 5f, 10f);
			}
		}
		foreach (GameObject tower in GameObject.FindGameObjectsWithTag("UnTower"))
		{
			tower.tag = "Tower"; 
		}
		// Runs after the UnTower loop, so every tower is added to AllTower and has its model
		// switched.
		foreach (GameObject tower in GameObject.FindGameObjectsWithTag("Tower"))
		{
			GameplayStorage.AllTower.Add(tower);
			tower.GetComponent<Tower>().SwitchTowerModel(); 
		}
		GameObject.Find("Ui").GetComponent<Ui>().TutorialUi(false);
	}

	public void NextStepText()
	{
		textStep++;
		anim.SetTrigger("Switch");
		head.SetTrigger("Speak");
	}

	public void SkipTutorial()
	{
		Amplitude.Instance.logEvent("TUTORIAL_SKIP");
		CompleteTutorial(true);
		GameObject.Find("Ui").GetComponent<Ui>().LeaveGame();
	} 
}
