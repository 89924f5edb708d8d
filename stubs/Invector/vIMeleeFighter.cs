// Part of the stand-in for the Invector character-controller asset: who can be hit and who fights.
using Invector.CharacterController;
using UnityEngine;

namespace Invector.EventSystems
{
    public interface vIAttackReceiver
    {
        void OnReceiveAttack(vDamage damage, vIMeleeFighter attacker);
    }

    public interface vIMeleeFighter : vIAttackReceiver
    {
        bool isBlocking { get; }
        bool isAttacking { get; }
        bool isArmed { get; }
        vCharacter character { get; }
        Transform transform { get; }
        GameObject gameObject { get; }
        void OnEnableAttack();
        void OnDisableAttack();
        void ResetAttackTriggers();
        void BreakAttack(int breakAtkID);
        void OnRecoil(int recoilID);
    }
}
