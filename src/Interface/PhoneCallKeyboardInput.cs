/*
 * Lets the number keys 1, 2 and 3 pick the matching phone-call answer by calling that answer's
 * OnClick, just as a click would. A key is ignored when its answer object is inactive in the
 * hierarchy, so hidden answers cannot be triggered. Each key is checked separately, so several
 * keys pressed in the same frame each fire their own answer.
 */
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class PhoneCallKeyboardInput : MonoBehaviour
    {
        #region Fields

        public PhoneCallAnswer Answer1;

        public PhoneCallAnswer Answer2;

        public PhoneCallAnswer Answer3;

        #endregion

        #region Methods

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                if (Answer1.gameObject.activeInHierarchy)
                {
                    Answer1.OnClick();
                }
            }

            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                if (Answer2.gameObject.activeInHierarchy)
                {
                    Answer2.OnClick();
                }
            }

            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                if (Answer3.gameObject.activeInHierarchy)
                {
                    Answer3.OnClick();
                }
            }
        }

        #endregion
    }
}
