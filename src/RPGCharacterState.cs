/*
 * Five character states, DEFAULT through SWIMMING, valued 0 to 4 in order.
 */
using UnityEngine;

public enum RPGCharacterState 
{
	DEFAULT,BLOCKING,STRAFING,CLIMBING,SWIMMING
}
