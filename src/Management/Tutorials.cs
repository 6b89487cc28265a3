/*
 * Forwards tutorial calls to one of two tutorial objects chosen by tutorialID, 1 or 2; any other
 * ID only logs a message.
 */
using UnityEngine;


namespace Selnotor.Ghostcontrol.Management
{
    public class Tutorials
    {
        public Tutorial1 tutorial1 = new Tutorial1();
        public SmallTutorial tutorial2 = new SmallTutorial();

        /// <summary>
        /// When set, the next Update first initializes the selected tutorial, then clears the flag,
        /// so initialization runs once per request.
        /// </summary>
        public bool initialize = false;
        public int tutorialID;

        public void Update()
        {
            if (initialize)
            {
                // An invalid ID logs here and again in the switch below, so it produces two
                // messages per call.
                switch (tutorialID) {
                    case 1:
                        tutorial1.initialize();
                        break;
                    case 2:
                        tutorial2.initialize();
                        break;
                    default:
                        UnityEngine.Debug.Log("Problem Tutorial - invalid ID1");
                        break;
                }
                initialize = false;
            }

            switch (tutorialID) {
                case 1:
                    tutorial1.Update();
                    break;
                case 2:
                    tutorial2.Update();
                    break;
                default:
                    UnityEngine.Debug.Log("Problem Tutorial - invalid ID2");
                    break;
            }

        }

        public void HighlightActionRange()
        {
            switch (tutorialID) {
                case 1:
                    tutorial1.HighlightActionRange();
                    break;
                // ID 2 does nothing here and logs nothing.
                case 2:

                    break;
                default:
                    UnityEngine.Debug.Log("Problem Tutorial - invalid ID3");
                    break;
            }
        }

        public void CleanUp()
        {
            // Both tutorials are cleaned up regardless of tutorialID.
            tutorial1.CleanUp();
            tutorial2.CleanUp();
        }

    }
}
