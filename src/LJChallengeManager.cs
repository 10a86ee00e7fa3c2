/// <summary>
/// Daily challenge states as the map reads them. WAIT is a running mission whose fruit are still
/// waiting to be picked up, which the save keeps as E_ChallengeState.enable.
/// </summary>
public static class LJChallengeManager
{
    public static class E_CHALLENGE_STATE
    {
        public const LJUserManager.S_Challenge.E_ChallengeState WAIT = LJUserManager.S_Challenge.E_ChallengeState.enable;
    }
}
