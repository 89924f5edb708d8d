/*
 * Runs per-round kill quests. Each name in MonsterNames gets a Quests record, and StartRound
 * activates one record per QuestUI slot, drawing alternately from the first and second half of
 * MonsterNames. KillMonster counts kills on active records. GetPrize pays a slot's prize and
 * GenerateQuest replaces its monster. OpenQuestPanel pushes each slot's progress to the UI through
 * delegates wired in Awake. extraQuestsMonsters holds, per slot, the MonsterNames index of its
 * monster. Boss kills are counted apart and reported through changeBossKills.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Invector.CharacterController;

[System.Serializable]
public class Quests
{
    public string MonsterName;
    /// <summary>
    /// Kills needed; the prize is set equal to it when the quest is drawn.
    /// </summary>
    public int N = 5;
    /// <summary>
    /// Base for drawing N; GenerateQuest raises it by one while N is below maxN.
    /// </summary>
    public int startN = 5;
    public int kills;
    public int Prize;
    public bool isActive;

    /// <summary>
    /// isActive and Prize keep their defaults, false and 0.
    /// </summary>
    public Quests(string name, int sN)
    {
        MonsterName = name;
        N = sN;
        startN = sN;
        kills = 0;
    }
}

public class QuestController : MonoBehaviour
{

    [Header("Interface:")]
    public QuestUI QuestInterface;
    [Header("Controllers:")]
    public MenuManager MenuController;
    [Header("Parameters:")]
    public int maxN = 10;
    public int startN = 5;
    [Header("Monster names:")]
    public string[] MonsterNames;
    /// <summary>
    /// Keyed by monster name; a duplicate name in MonsterNames makes Awake's Add throw.
    /// </summary>
    private Dictionary<string, Quests> QuestsList = new Dictionary<string, Quests>();
    /// <summary>
    /// Per UI slot, the MonsterNames index of its quest; the draws never put one index in two
    /// slots.
    /// </summary>
    private List<int> extraQuestsMonsters = new List<int>();
    public static QuestController Instance { get; private set; }
    private Action<int, string> setQuestTextAction;
    private Action<int, string, bool> setQuestButtonAction;
    private Action<string> setBossQuestTextAction;
    private Action<bool> setQuestCompleteAction;
    private int extraQuestsNumber;
    public Action<int> changeBossKills;
    private int bossKills = 0;
    private string bossName = string.Empty;

    public int BossKills
    {
        get
        {
            return bossKills;
        }
    }

    void Awake()
    {
        // The most recently awakened controller becomes the shared instance.
        Instance = this;
        if (MonsterNames.Length > 0 && maxN > 0)
        {
            for (int i = 0; i < MonsterNames.Length; i++)
            {
                QuestsList.Add(MonsterNames[i], new Quests(MonsterNames[i], startN));
            }
        }

        if (QuestInterface)
        {
            setQuestTextAction += QuestInterface.SetExtraText;
            setQuestButtonAction += QuestInterface.SetExtraButton;
            setBossQuestTextAction += QuestInterface.SetBossQuestText;
            setQuestCompleteAction += QuestInterface.ButtonAnimation;
            changeBossKills += QuestInterface.SetBossKills;

            int extraQuestLength = QuestInterface.ExtraQuestElements.Length;
            for (int i = 0; i < extraQuestLength; i++)
            {
                if (QuestInterface.ExtraQuestElements[i].QuestButton)
                {
                    // Copy of the loop index so each listener captures its own slot number, not
                    // the final value of i.
                    int localI = i;
                    QuestInterface.ExtraQuestElements[i].QuestButton.onClick.AddListener(
                        () => GetPrize(localI)
                    );
                }
            }
        }

        StartRound();
    }

    public void StartRound()
    {
        bossKills = 0;

        if (QuestsList.Count > 0)
        {
            for (int i = 0; i < MonsterNames.Length; i++)
            {
                QuestsList[MonsterNames[i]].N = QuestsList[MonsterNames[i]].startN = startN;
                QuestsList[MonsterNames[i]].kills = 0;
                QuestsList[MonsterNames[i]].isActive = false;
            }

            extraQuestsMonsters.Clear();

            if (QuestInterface)
            {
                extraQuestsNumber = QuestInterface.ExtraQuestElements.Length;

                // Each half must hold a monster for each of its slots, or its draw below never ends.
                if (MonsterNames.Length / 2 * 2 >= extraQuestsNumber)
                {
                    int rndInt = 0;
                    // Example: with 7 names this is 3, so even slots draw from indices 0–2 and odd
                    // slots from 3–5; index 6 is never drawn.
                    int MonstersLength = MonsterNames.Length/2;
                    for (int i = 0; i < extraQuestsNumber; i++)
                    {
                        if (i % 2 == 0)
                        {
                            do
                            {
                                // An int Random.Range excludes its maximum, so 0–99 is drawn and
                                // folded into the half; the loop retries until the index is
                                // unused.
                                rndInt = UnityEngine.Random.Range(0, 100) % MonstersLength;
                            }
                            while (extraQuestsMonsters.Contains(rndInt));
                        }
                        else
                        {
                            do
                            {
                                rndInt = MonstersLength + UnityEngine.Random.Range(0, 100) % MonstersLength;
                            }
                            while (extraQuestsMonsters.Contains(rndInt));
                        }
                        extraQuestsMonsters.Add(rndInt);

                        // N is startN−2, startN−1 or startN because the maximum is excluded; with
                        // startN 5 that is 3, 4 or 5, and the prize equals N.
                        QuestsList[MonsterNames[rndInt]].N = UnityEngine.Random.Range(QuestsList[MonsterNames[rndInt]].startN - 2, QuestsList[MonsterNames[rndInt]].startN + 1);
                        QuestsList[MonsterNames[rndInt]].Prize = QuestsList[MonsterNames[rndInt]].N;
                        QuestsList[MonsterNames[rndInt]].isActive = true;
                    }
                }
            }

            // Clearing first drops any other subscriber and keeps this handler from piling up on
            // each new round.
            GamevOverUIController.OnWinLevel = null;
            GamevOverUIController.OnWinLevel += CheatForCompleteQuest;
        }
    }
    
    /// <summary>
    /// Level-win handler: in scenes whose name contains "game" in any case, takes one slot's
    /// monster through RandomItem and adds kills until its count reaches N.
    /// </summary>
    private void CheatForCompleteQuest()
    {
        if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.ToLower().Contains("game"))
        {
            return;
        }

        if (extraQuestsMonsters.Count > 0)
        {
            int rndInt = extraQuestsMonsters.RandomItem();
            string monsterName = MonsterNames[rndInt];

            if (QuestsList.ContainsKey(monsterName) && QuestsList[monsterName].isActive)
            {
                // Adding the missing kills one at a time also fires the completion animation on
                // the last one.
                int killsCount = QuestsList[monsterName].N - QuestsList[monsterName].kills;
                for (int i = 0; i < killsCount; i++)
                {
                    KillMonster(monsterName);
                }
            }
        }
    }

    /// <summary>
    /// Unknown names and inactive quests are ignored. Kills are capped at N, so each kill after
    /// completion fires the completion callback again.
    /// </summary>
    public void KillMonster(string monsterName)
    {
        if (QuestsList.ContainsKey(monsterName) && QuestsList[monsterName].isActive)
        {
            if (QuestsList[monsterName].kills < QuestsList[monsterName].N)
            {
                QuestsList[monsterName].kills++;
            }

            if (QuestsList[monsterName].kills == QuestsList[monsterName].N)
            {
                if (setQuestCompleteAction != null)
                {
                    setQuestCompleteAction(true);
                }
            }
        }
    }
    
    /// <summary>
    /// btnNumber is a slot index into extraQuestsMonsters. Completion is not checked here;
    /// OpenQuestPanel makes the button interactable only when kills equal N.
    /// </summary>
    public void GetPrize(int btnNumber)
    {
        string monsterName = MonsterNames[extraQuestsMonsters[btnNumber]];
        if (MoneyController.Instance && QuestsList.ContainsKey(monsterName))
        {
            MoneyController.Instance.AddMoney(QuestsList[monsterName].Prize);

            GenerateQuest(btnNumber);
            CheckQuests();
        }
    }

    public void CheckQuests()
    {
        // Stops at the first completed active quest, so the event text shows at most once per
        // call; a false result is ignored by ButtonAnimation.
        bool isComplete = false;

        foreach (Quests qst in QuestsList.Values)
        {
            if (qst.isActive && qst.kills >= qst.N)
            {
                isComplete = true;
                if(GameIntreface.Instance)
                {
                    GameIntreface.Instance.SetEventText("Quest completed", 3.0f);
                }
                break;
            }
        }

        if (setQuestCompleteAction != null)
        {
            setQuestCompleteAction(isComplete);
        }
    }

    /// <summary>
    /// Retires the slot's current quest and draws a replacement from the same half of MonsterNames,
    /// raising the retired quest's startN while its N is below maxN.
    /// </summary>
    public void GenerateQuest(int num)
    {
        int MonsterLength = MonsterNames.Length;
        int rnd = 0;
        int rndLimit = MonsterLength / 2;
        int oldValue = extraQuestsMonsters[num];

        // With every monster of its half in some slot, the slot may draw its own monster again.
        bool halfFull = extraQuestsMonsters.FindAll(m => (m < rndLimit) == (oldValue < rndLimit)).Count >= rndLimit;

        QuestsList[MonsterNames[oldValue]].isActive = false;
        QuestsList[MonsterNames[oldValue]].kills = 0;
        if (QuestsList[MonsterNames[oldValue]].N < maxN)
        {
            QuestsList[MonsterNames[oldValue]].startN++;
        }

        // With three names or fewer the halves are skipped. The whole list is sampled, and after
        // ten unsuccessful draws the first unused index is taken.
        if (MonsterLength <= 3)
        {
            int interruptCounter = 0;
            do
            {
                rnd = UnityEngine.Random.Range(0, 100) % MonsterLength;
                interruptCounter++;
                if (interruptCounter > 10)
                {
                    rnd = -1;
                    break;
                }
            }
            while (extraQuestsMonsters.Contains(rnd));

            // If every index is taken, the slot keeps its own monster.
            if (rnd < 0 || rnd >= MonsterLength)
            {
                rnd = oldValue;
                for (int i = 0; i < MonsterLength; i++)
                {
                    if (!extraQuestsMonsters.Contains(i))
                    {
                        rnd = i;
                        break;
                    }
                }
            }
        }
        else if (oldValue < rndLimit)
        {
            do
            {
                // Example: 8 names give rndLimit 4, so a first-half slot redraws among 0–3.
                rnd = UnityEngine.Random.Range(0, 100) % rndLimit;
            }
            while (extraQuestsMonsters.Contains(rnd) && !(halfFull && rnd == oldValue));
        }
        else
        {
            do
            {
                rnd = rndLimit + UnityEngine.Random.Range(0, 100) % rndLimit;
            }
            while (extraQuestsMonsters.Contains(rnd) && !(halfFull && rnd == oldValue));
        }
        extraQuestsMonsters[num] = rnd;

        // Same draw as in StartRound: startN−2 to startN, with the prize equal to N.
        QuestsList[MonsterNames[rnd]].N = UnityEngine.Random.Range(QuestsList[MonsterNames[rnd]].startN - 2, QuestsList[MonsterNames[rnd]].startN + 1);
        QuestsList[MonsterNames[rnd]].Prize = QuestsList[MonsterNames[rnd]].N;
        QuestsList[MonsterNames[rnd]].isActive = true;

        if (setQuestCompleteAction != null)
        {
            setQuestCompleteAction(false);
        }

        // Refreshes the panel so the new quest and its reset progress show at once.
        OpenQuestPanel();
    }
    
    public void SetTaskBossText(bool isActive, string name = "")
    {
        // Kept trimmed for the defeat message in AddBossKill.
        bossName = name.Trim();

        if (QuestInterface)
        {
            QuestInterface.SetTaskBossText(isActive, bossName);
        }
    }

    /// <summary>
    /// Null objects are ignored. Clearing every onDead listener on the boss stops its death event
    /// from reaching any handler afterwards.
    /// </summary>
    public void AddBossKill(GameObject killedBoss)
    {
        if (killedBoss)
        {
            bossKills++;

            vCharacter bossCharacter = killedBoss.GetComponent<vCharacter>();

            // The defeat message appears only when a boss name was set.
            if (bossName.Length > 0)
            {
                GameIntreface.Instance.SetEventText("You've defeated " + bossName, 3.0f);
            }

            if (bossCharacter)
            {
                bossCharacter.onDead.RemoveAllListeners();
            }

            if (changeBossKills != null)
            {
                changeBossKills(bossKills);
            }

            if (setBossQuestTextAction != null)
            {
                setBossQuestTextAction(string.Empty);
            }
        }
    }

    /// <summary>
    /// Replaces the caller's array with a new one holding each slot's monster name in slot order.
    /// </summary>
    public void GetExtraQuestNames(ref string[] namesArray)
    {
        namesArray = new string[extraQuestsMonsters.Count];
        int i = 0;
        foreach (int num in extraQuestsMonsters)
        {
            namesArray[i] = MonsterNames[num];
            i++;
        }
    }

    /// <summary>
    /// Sends each slot "Defeat name kills/N" and its prize label; the prize button is interactable
    /// only when kills equal N.
    /// </summary>
    public void OpenQuestPanel()
    {
        int extraQuestsLength = extraQuestsMonsters.Count;
        if (extraQuestsLength > 0)
        {
            for (int i = 0; i < extraQuestsLength; i++)
            {
                string monsterName = MonsterNames[extraQuestsMonsters[i]];
                if (QuestsList.ContainsKey(monsterName))
                {
                    string questText = "Defeat " + monsterName + " " + QuestsList[monsterName].kills + "/" + QuestsList[monsterName].N;

                    if (setQuestTextAction != null)
                    {
                        setQuestTextAction(i, questText);
                    }

                    if (setQuestButtonAction != null)
                    {
                        setQuestButtonAction(i, QuestsList[monsterName].Prize.ToString(), QuestsList[monsterName].kills == QuestsList[monsterName].N);
                    }
                }
            }
        }
    }
}
