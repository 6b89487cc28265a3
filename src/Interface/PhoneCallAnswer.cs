using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class PhoneCallAnswer : MonoBehaviour
    {
        /// <summary>
        /// Picks the branch in OnClick. Unknown values throw.
        /// </summary>
        public Call.AnswerAction Action;

        //The time for which the ghost will appear.
        public int Lifetime;

        //The setting that will be used for the appearing ghost.
        public string LevelSetting;

        //If the player answers with a NewText option the call will be updated to this text.
        public int NewTextID;

        /// <summary>
        /// Accept and Decline end the call, re-enable time controls and report OnCallDone. NewText
        /// keeps the call open.
        /// </summary>
        public void OnClick()
        {
            switch (Action)
            {
                #region Accept

                case Call.AnswerAction.Accept:
                    //Re-enable the day system lock
                    GameManager.GuiReference.MainGui.TimeFrame.EnableControls();

                    //Start the Level
                    GameObject marker = GameManager.GhostManager.GetFreeMarker();
                    // GetFreeMarker must return a marker. A null result fails here.
                    marker.SetActive(true);
                    LoadLevel loadLevelScript = marker.GetComponent<LoadLevel>();
                    loadLevelScript.UseFixedID = false;
                    loadLevelScript.LevelSetting = LevelSetting;
                    loadLevelScript.Lifetime = Lifetime;

                    //Decline the call (visual)
                    GameManager.Smartphone.CloseCall();

                    //Tell the story controller that the phone call was completed
                    GameManager.GuiReference.MainGui.PhoneCall.Hide();
                    // Needs an object tagged StoryController with a PlayMakerFSM, looked up on
                    // every answer.
                    GameObject.FindGameObjectWithTag("StoryController").GetComponent<PlayMakerFSM>().SendEvent("OnCallDone");

                    break;

                #endregion

                #region Decline

                case Call.AnswerAction.Decline:
                    //Re-enable the day system lock
                    GameManager.GuiReference.MainGui.TimeFrame.EnableControls();

                    //Decline the call (visual)
                    GameManager.Smartphone.CloseCall();

                    //Tell the story controller that the phone call was completed
                    GameManager.GuiReference.MainGui.PhoneCall.Hide();
                    GameObject.FindGameObjectWithTag("StoryController").GetComponent<PlayMakerFSM>().SendEvent("OnCallDone");

                    break;

                #endregion

                #region NewText

                // Only the call text changes. The call stays open and EnableControls is not
                // called.
                case Call.AnswerAction.NewText:
                    GameManager.CallManager.UpdateCall(
                    ref GameManager.Smartphone.CurrentCall,
                    NewTextID);
                    break;

                #endregion

                #region TutorialStart

                // The phone is closed before controls are re-enabled. OnCallDone is not sent.
                case Call.AnswerAction.TutorialStart:
                    //Decline the call (visual)
                    GameManager.Smartphone.CloseCall();

                    //Re-enable the day system lock
                    GameManager.GuiReference.MainGui.TimeFrame.EnableControls();

                    //Hide the phone call window
                    GameManager.GuiReference.MainGui.PhoneCall.Hide();

                    //Start the Tutorial Level
                    GameManager.MarkerManager.GetMarker().TutorialGhost.SetActive(true);
                    // GetMarker is called twice and must return the same marker both times.
                    LoadLevel tutorialLoadLevelScript =
                    GameManager.MarkerManager.GetMarker().TutorialGhost.GetComponent<LoadLevel>();
                    tutorialLoadLevelScript.UseFixedID = false;
                    tutorialLoadLevelScript.LevelSetting = LevelSetting;
                    // Uses the largest int in place of the Lifetime field.
                    tutorialLoadLevelScript.Lifetime = int.MaxValue;
                    break;

                #endregion

                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
