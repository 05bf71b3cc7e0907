/// <summary>
/// Unlocks this scene's index on first visit, outside hard mode, and records the scene as the
/// resume point.
/// </summary>
public class UnlockScene : UnityEngine.MonoBehaviour
{
    public bool debugBehavior;
    public int sceneIndex;
    private GameData gd;

    public virtual void Start()
    {
        //if Level index is zero don't bother because this level is first anyway
        if (sceneIndex == 0)
            return;

        if (GameData.Get() != null)
        {
            gd = GameData.Get();
        }

        //if it did not retrieve GameData Instance return.

        if (!gd)
            return;
        //if it's currently unlocked no need to unlock again
            
        if (!gd.isHardMode && true == gd.IsLevelLocked(sceneIndex))
        {
            // Index 0 is skipped in the return above, so this runs only for later levels.
            if (debugBehavior)
            {
                UnityEngine.Debug.Log("Unlocking level at index [" + sceneIndex + "]");
            }
                     
            gd.UnlockLevel(sceneIndex);
        }

        //now because we have visited this scene it's going to be our last visited scene before quitting

        gd.SetContinueLevel(UnityEngine.Application.loadedLevelName);

    }
}
