/*
 * Declares unlock limits: an int-keyed map of lock modules, and dedicated store, events and social
 * lock modules.
 */
using System.Collections.Generic;


public interface IUnlockLimitData:ICfgData
{
    Dictionary<int, LockModule> GetLockModuelDictionary();
    
    LockModule GetStoreLockModule();

    LockModule GetEventsLockModule();

    LockModule GetSocialLockModule();
}
