/*
 * Serializable pair of a UI Text and a UI Button.
 */
using UnityEngine.UI;

[System.Serializable]
public struct ExtraQuestUI
{
    public Text QuestText;
    public Button QuestButton;
}
