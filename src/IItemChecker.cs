/*
 * Contract for types that check and uncheck a given GameObject.
 */
using UnityEngine;

public interface IItemChecker
{
    void CheckItem(GameObject item);
    void UncheckItem(GameObject item);
}
