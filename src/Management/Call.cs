namespace Selnotor.Ghostcontrol.Management
{
    /// <summary>
    /// A phone call on the smartphone: what the caller says and up to three answers (keys 1 to 3).
    /// </summary>
    public class Call
    {
        public enum AnswerAction
        {
            Accept,
            Decline,
            NewText,
            TutorialStart
        }

        /// <summary>
        /// An answer the player can give. The phone call window hands its values on to its PhoneCallAnswer button.
        /// </summary>
        public class Answer
        {
            public string Text;
            public AnswerAction Action;
            public bool Active;

            //The setting and the time (in hours) of the ghost that appears when the call is accepted.
            public string LevelSetting;
            public int Lifetime;

            //The text the call is updated to by a NewText answer.
            public int NewTextID;
        }

        //Chance that the call rings at the next test of the CallManager, and what is added to it at every test it doesn't ring.
        public float Probability;
        public float ProbabilityIncrease;

        /// <summary>
        /// Part of the localization key "Call" + level setting + TextID. A mission call starts at
        /// 0, and a NewText answer moves it on.
        /// </summary>
        public int TextID;

        //How often the phone rings before the call is missed.
        public int CallDuration;

        public string Text;

        public Answer Answer1 = new Answer();
        public Answer Answer2 = new Answer();
        public Answer Answer3 = new Answer();

        /// <summary>
        /// Every answer gets the same lifetime. Text, action, setting and Active are left for the
        /// caller to fill, so an answer that isn't set up stays inactive.
        /// </summary>
        public Call(float probability, float probabilityIncrease, int textID, int callDuration, int lifetime)
        {
            Probability = probability;
            ProbabilityIncrease = probabilityIncrease;
            TextID = textID;
            CallDuration = callDuration;
            Answer1.Lifetime = lifetime;
            Answer2.Lifetime = lifetime;
            Answer3.Lifetime = lifetime;
        }
    }
}
