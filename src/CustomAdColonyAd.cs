/*
 * Keeps only an initialized flag; Init sets it once and does nothing more.
 */
using AdColony;
using UnityEngine;

public class CustomAdColonyAd
{
    public bool IsInitialized { get; private set; }

    public void Init()
    {
        if (IsInitialized)
        {
            return;
        }

        IsInitialized = true;
    }
}
