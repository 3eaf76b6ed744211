/*
 * Poolable coin: a pool reset deactivates the whole object tree and clears the triggered flag, and
 * a pool destroy removes the game object.
 */
using UnityEngine;

public class CoinTriggerer : MonoBehaviour, IPoolable
{
    bool triggered = false;
    string PlayerName = "Player";

    #region IPoolable implementation

    void IPoolable.IDestroy()
    {
        Object.Destroy(gameObject);
    }

    void IPoolable.IReset()
    {
        gameObject.SetActiveRecursively(false);
        triggered = false;
    }

    #endregion
}
