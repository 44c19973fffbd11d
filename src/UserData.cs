/*
 * Holds one play state: nine block-array pairs, stage and ball values, item and upgrade counts,
 * and game-end flags.
 */
using UnityEngine;

/// <summary>
/// Being a struct, assignment copies the fields, but each int[] is a reference, so both copies
/// share the same arrays; in default(UserData) every array is null until allocated.
/// </summary>
public struct UserData
{
    public int[] mapBlockGlood1;
    public int[] mapBlockGlood2;
    public int[] mapBlockGlood3;
    public int[] mapBlockGlood4;
    public int[] mapBlockGlood5;
    public int[] mapBlockGlood6;
    public int[] mapBlockGlood7;
    public int[] mapBlockGlood8;
    public int[] mapBlockGlood9;
    public int[] mapBlockKind1;
    public int[] mapBlockKind2;
    public int[] mapBlockKind3;
    public int[] mapBlockKind4;
    public int[] mapBlockKind5;
    public int[] mapBlockKind6;
    public int[] mapBlockKind7;
    public int[] mapBlockKind8;
    public int[] mapBlockKind9;
    public int Stage;
    public int BallIngre;
    public float BallStartX;
    public bool multipleUsed;
    public int Star;
    public int[] itemUseCount;
    public int[] UpgradeLevel;
    public int useReattackChance;
    public int itemUseAchieve;
    public bool gameOvered;
    public bool bestBreak;
    public int playGameCount;
}
