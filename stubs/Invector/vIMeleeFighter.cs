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
        vCharacter character { get; }
        Transform transform { get; }
        GameObject gameObject { get; }
        void OnRecoil(int recoilID);
    }
}
