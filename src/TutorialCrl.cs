/*
 * Shows tutorial dialogs once each, keyed by IDs such as "tut1". Start retries every 0.2 s until
 * GlobalController reports the needed data loaded. It then reads the completed list from
 * PlayerSave, hooks game events to tutorials 2 to 5, and starts a half-second poll that checks the
 * player's distance to resources (tut1) and zombies (tut6). TriggerTutorial records each shown ID,
 * so the event and poll checks skip it afterwards, while glossary touches replay any tutorial
 * regardless.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialCrl : MonoBehaviour {
	private List<string> listTutCompleted;
	void Start () {
		if (!GlobalController.Ins.loadRequisiteData) {
			// Re-entering Start is what delays all registration and the poll until loading is
			// done.
			StartCoroutine (Utils.WaitFor (0.2f, () => {
				Start();
			}));
			return;
		}

		listTutCompleted = PlayerSave.Ins.GetListTurialCompleted ();

		Evt.Ins.AutoRegister (CydaFen.GameEvent.OnToolBeingDmgByHarvest.ToString(), (object w)=>{
			if (!listTutCompleted.Contains ("tut2")) {
				TriggerTutorial ("tut2");
			}
		}, gameObject);

		Evt.Ins.AutoRegister (CydaFen.GameEvent.Input_OpenBluePrint.ToString(), (object w)=>{
			// tut3 is added to the list when shown, so the first opening shows tut3 and the next
			// one shows tut5.
			if (!listTutCompleted.Contains ("tut3")) {
				TriggerTutorial ("tut3");
			}else if(!listTutCompleted.Contains("tut5")){
				TriggerTutorial("tut5");
			}
		}, gameObject);

		Evt.Ins.AutoRegister (CydaFen.GameEvent.OnPlayerLeaveForWorldMap.ToString(), (object w)=>{
			if (!listTutCompleted.Contains ("tut4")) {
				TriggerTutorial ("tut4");
			}
		}, gameObject);

		StartCoroutine (CheckForTutorial ());

		Evt.Ins.AutoRegister(CydaFen.GameEvent.Input_OnTouchGlossary.ToString(), OnTouchGlossary, gameObject);
	}

	private void OnTouchGlossary(object obj){
		string tutID = obj as string;
		TriggerTutorial(tutID, false);
	}

	/// <summary>
	/// Builds the dialog from TutorialCfg text and marks the ID completed as soon as it is shown,
	/// not when it is closed.
	/// </summary>
	void TriggerTutorial(string tutID, bool closeCountDown = true){
		TutorialCfg cfg = GameUtil.Ins.GetCfg<TutorialCfg> (CydaFen.ObjID.TutorialCfg);
		Tutorial t = cfg.GetTutorial(tutID);

		DialogTutorial dialog = DialogController.Ins.CreateDialogTutorial ();
		dialog.closeCountDown = closeCountDown;
		DialogController.Ins.Show (dialog.transform);

		dialog.SetName (Language.Ins.Get( t.tutName));
		dialog.SetIcons (t.tutID);
		dialog.SetTexts (t.tutDescSteps);
		dialog.SetCloseAction (() => {
			DialogController.Ins.Hide (dialog.transform);
		});

		listTutCompleted.Add (t.tutID);
	}

	private IEnumerator CheckForTutorial(){
		// Runs for the life of this component, and each tick skips tutorials already completed.
		while (true) {
			yield return new WaitForSeconds (0.5f);
			CheckForTut1 ();

			CheckForTut6 ();
		}
	}

	private void CheckForTut6(){
		if (!listTutCompleted.Contains ("tut6")) {
			Transform mainPlayerTF = Req.Ins.Get (CydaFen.GameEvent.AskForMainPlayerTF.ToString()) as Transform;
			if (mainPlayerTF == null)
				return;

			List<Transform> listZombies = Req.Ins.GetDefaut(CydaFen.GameEvent.AskForZombieOnMap.ToString(), null, null) as List<Transform>;
			if (listZombies == null)
				return;
			foreach(Transform zombieTF in listZombies){
				// Squared distance avoids a square root; 20 corresponds to a radius of about 4.47.
				if (Vector3.SqrMagnitude (mainPlayerTF.position - zombieTF.position) <= 20) { //approximately 4m far
					TriggerTutorial ("tut6", false);
					break;
				}
			}
		}
	}

	private void CheckForTut1(){
		if (!listTutCompleted.Contains ("tut1")) {
			Transform mainPlayerTF = Req.Ins.Get (CydaFen.GameEvent.AskForMainPlayerTF.ToString()) as Transform;
			if (mainPlayerTF == null)
				return;

			List<CydaFen.ObjID> mines = new List<CydaFen.ObjID>(){ CydaFen.ObjID.Rock, CydaFen.ObjID.PlantFiberBush, CydaFen.ObjID.WoodStick, CydaFen.ObjID.BerriesBush};
			List<Transform> listMines = Req.Ins.GetDefaut(CydaFen.GameEvent.AskForMineOnMap.ToString(), mines, null) as List<Transform>;
			if (listMines == null)
				return;

			foreach(Transform mineTF in listMines){
				if (Vector3.SqrMagnitude (mainPlayerTF.position - mineTF.position) <= 2f) { //approximately 1.41 m far
					TriggerTutorial ("tut1");
					break;
				}
			}
		}
	}

}
