using UnityEngine;

//! Компонент, хранящий название оружия.
public class WeaponItem : MonoBehaviour {
    //! Название оружия.
    public string WeaponName = string.Empty;
    void Awake() { }
}
